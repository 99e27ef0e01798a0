using System;

public delegate void InstallationChangedHandler(object sender, EventArgs e);
