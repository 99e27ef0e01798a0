public static partial class CipherSuiteRegistry
{
	// one cipher suite: its number in the table and its name
	private class Record
	{
		private readonly int suiteCode;

		private readonly string name;

		public Record(int id, string name)
		{
			this.suiteCode = id;
			this.name = name;
		}

		public int get_Id()
		{
			return this.suiteCode;
		}

		public string get_Name()
		{
			return this.name;
		}
	}
}
