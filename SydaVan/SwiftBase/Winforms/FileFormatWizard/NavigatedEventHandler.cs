/*
 * Event-style delegate carrying a sender and CysalinNavigatedEventArgs to navigation subscribers.
 */
namespace SydaVan.SwiftBase.Winforms.FileFormatWizard
{
    public delegate void NavigatedEventHandler(object sender, CysalinNavigatedEventArgs e);
}
