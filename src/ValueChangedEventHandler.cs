/// <summary>
/// Internal handler signature for value changes, receiving the sender and ValueChangedEventArgs.
/// </summary>
internal delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
