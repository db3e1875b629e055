/*
 * Four detection confidence levels; NoAnswerYet comes first and so is the default value.
 */
using Ude.Core;

namespace Ude
{
    public enum DetectionConfidence
    {
        NoAnswerYet,
        BestAnswer,
        SureAnswer,
        NoAnswerMatch,
    }
}
