/*
 * Three probing states; Detecting is zero, so an unset value reads as Detecting.
 */
namespace Ude.Core
{
    public enum ProbingState
    {
        Detecting,
        FoundIt,
        NotMe,
    }
}
