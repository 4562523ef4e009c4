// Stand-in for SRDebugger's options change notice: the handler type of SROptions.PropertyChanged.
public delegate void SROptionsPropertyChanged (object sender, string propertyName);
