public delegate void Formatter2(object sender, PageEntry entry);
