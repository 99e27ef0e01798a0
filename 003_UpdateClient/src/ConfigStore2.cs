public delegate void ConfigStore2(object sender, SelectionEventArgs e);
