/// <summary>
/// Arguments of the internal ValueChangedEventHandler. Nothing raises it yet, so it carries
/// nothing.
/// </summary>
internal class ValueChangedEventArgs : System.EventArgs
{
}
