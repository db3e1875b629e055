/*
 * Delegate shape for lease callbacks: a sender object plus StatusArgs, returning nothing.
 */
namespace wyDay.TF
{
    public delegate void LeaseCallbackHandler(object sender, StatusArgs e);
}
