public delegate void Configuration2(object sender, ErrorEventArgs e);
