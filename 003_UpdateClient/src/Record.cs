public static partial class CipherSuiteRegistry
{
	// one cipher suite: its number in the table and its name
	private class Record
	{
		private readonly int id;

		private readonly string name;

		public Record(int id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public int get_Id()
		{
			return this.id;
		}

		public string get_Name()
		{
			return this.name;
		}
	}
}
