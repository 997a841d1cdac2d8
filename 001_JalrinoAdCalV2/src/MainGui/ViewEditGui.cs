/*
 * Declares the delegate for view changes, which carries SelectedViewEventArgs.
 */
namespace Jalrino.AdCalV2.MainGui
{
    public delegate void ViewChangedHandler(object sender, SelectedViewEventArgs rce);
}
