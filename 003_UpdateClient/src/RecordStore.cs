/*
 * Keeps records in a DataTable that sits inside a named DataSet, with columns built from a static
 * mapping table and a primary key that FindRow uses to look rows up by name. Create builds an
 * empty store, ParseXml fills one from XML text or a node, and ToXmlNode writes the data back out
 * as an element. Merge, AcceptChanges and FilterRows share each row's Visible and Pinned flags:
 * rows from another store are brought in, and rows that were not refreshed, or whose path matches
 * fixed patterns, are later dropped. Failures are reported through static log helpers that raise a
 * ChangeHandler delegate shared by all instances.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections;
using System.Data;
using System.IO;

public class RecordStore
{
	/// <summary>
	/// Static and public, so setting it changes the XmlReadMode used by every later ParseXml call,
	/// for all instances.
	/// </summary>
	public static bool IgnoreSchemaFlag = false;
	/// <summary>
	/// Used as the DataSet name in CreateTable and as the element name that FromXmlNode checks for;
	/// it is set in the static constructor from the same arguments as ErrorPrefix.
	/// </summary>
	public static readonly string TableName;
	/// <summary>
	/// Used as the DataTable name in CreateTable and placed inside log messages.
	/// </summary>
	public static readonly string ErrorPrefix;
	private static System.Data.MappingType mappingType;
	/// <summary>
	/// Column layout applied by EnsureColumns to every table this class creates; entries that are
	/// null are skipped there.
	/// </summary>
	private static ColumnMapping[] columnMappings;
	/// <summary>
	/// May be null, after the public constructor or a Merge that adopts a null table, so most
	/// members check it before use.
	/// </summary>
	private System.Data.DataTable table;
	private static string removeLogSubject;
	private static string removeErrorPrefix;
	/// <summary>
	/// One delegate shared by all instances and changed only through the compare-exchange loops
	/// below; OnLog takes a snapshot of it before invoking it.
	/// </summary>
	private static RecordStore.ChangeHandler changeHandler;

	[DebuggerNonUserCode()]
	public System.Data.DataTable Table()
	{
		return this.table;
	}

	[DebuggerNonUserCode()]
	private void SetTable(System.Data.DataTable A_0)
	{
		this.table = A_0;
	}

	[DebuggerNonUserCode()]
	public int RowCount()
	{
		// Returns 0 rather than throwing when there is no table or no row collection, so callers
		// can use it as an emptiness guard.
		int result = 0;
		if ((this.Table() == null))
		{
			return result;
		}
		if ((this.Table().Rows == null))
		{
			return result;
		}
		return this.Table().Rows.Count;
	}

	public RecordStore()
	{
		// Leaves the store without a table; only Create and ParseXml attach one, so a store built
		// directly is unusable until a Merge adopts a table.
		this.SetTable(null);
		return;
	}

	public static RecordStore Create()
	{
		try
		{
			RecordStore result = new RecordStore();
			// Passing true puts the table inside a DataSet, which ParseXml needs for ReadXml and
			// ToXmlNode needs for WriteXml.
			result.SetTable(CreateTable(true));
			result.EnsureColumns();
			return result;
		}
		catch (Exception ex)
		{
			// Errors are logged and null is returned, so callers must check the result instead of
			// catching.
			LogError((Localizer.b("X8LnRsZPeLE=", 12) + ErrorPrefix + Localizer.b("yAoS6DyhH2pU4YJR9cjCWA==", 12) + ex.Message));
		}
		return null;
	}

	public static RecordStore LoadFromString(string A_0)
	{
		RecordStore result = default(RecordStore);

		try
		{
			// Null or empty input is turned into an exception so that it goes through the same
			// log-and-return-null path as a parse failure.
			if (string.IsNullOrEmpty(A_0))
			{
				throw new Exception(Localizer.b("Ymona5KMtqQjp27lwfksgQ==", 14));
			}
			result = ParseXml(A_0);

			return result;
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("Ymona5KMtqQjp27lwfksgQ==", 14) + ErrorPrefix + Localizer.b("yAoS6DyhH2pU4YJR9cjCWA==", 14) + ex.Message));
		}
		return null;
	}

	public static RecordStore FromXmlNode(System.Xml.XmlNode A_0)
	{
		System.Xml.XmlNode xmlNode = default(XmlNode);
		RecordStore result = default(RecordStore);

		try
		{
			if (A_0 == null)
			{
				throw new Exception(Localizer.b("X8LnRsZPeLES7WSokmdI6Q==", 18));
			}
			xmlNode = A_0;
			// ToXmlNode returns the DataSet element, whose name is TableName; for that element the
			// parent's InnerXml is parsed instead, so the element itself is part of the text
			// ReadXml reads.
			if (string.Compare(A_0.Name, TableName) == 0)
			{
				xmlNode = A_0.ParentNode;
				if ((xmlNode == null))
				{
					throw new Exception(Localizer.b("pTkcHEDF1CdAZ/TjhH7Pxz+vrxTODWH9t2ekr/pBp8E=", 18));
				}
			}
			// Any other node is taken to be a container, and its inner XML is parsed as it stands.
			result = ParseXml(xmlNode.InnerXml);

			return result;
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("Ymona5KMtqQjp27lwfksgQ==", 18) + ErrorPrefix + Localizer.b("yAoS6DyhH2pU4YJR9cjCWA==", 18) + ex.Message));
		}
		return null;
	}

	private static RecordStore ParseXml(string A_0)
	{
		RecordStore storeReader = null;
		// The original text is kept so the comparison below can log a warning when the
		// replacements changed anything; the sanitized text is what gets parsed.
		string sanitizedXml = Sanitize(A_0);
		if (string.Compare(sanitizedXml, A_0, false) != 0)
		{
			LogWarning(Localizer.b("Z9HKrw5401V6xY3KIhf3Y0rGiPwezUtEKNJPOuftQW0Ou+J8t5m01orQZXbGFOqE", 5));
		}
		storeReader = new RecordStore();
		storeReader.SetTable(CreateTable(true));
		// Columns and the primary key are created before reading, so rows read from XML land in
		// the fixed layout.
		storeReader.EnsureColumns();
		using (StringReader strReader = new StringReader(sanitizedXml))
		{
			using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(strReader))
			{
				// Reading goes through the owning DataSet, which is why CreateTable must be called
				// with true; exceptions from ReadXml are not caught here and reach the caller's
				// catch block.
				storeReader.Table().DataSet.ReadXml(xmlReader, GetReadMode());
			}
		}

		return storeReader;
	}

	private static System.Data.DataTable CreateTable(bool A_0)
	{
		System.Data.DataTable dtTable = default(System.Data.DataTable);
		dtTable = new System.Data.DataTable(ErrorPrefix);
		// With false the table stays standalone and Table().DataSet is null, which ParseXml and
		// ToXmlNode do not handle.
		if ((A_0 == true))
		{
			System.Data.DataSet myDataSet = new System.Data.DataSet(TableName);
			myDataSet.Tables.Add(dtTable);
		}
		return dtTable;
	}

	private static System.Data.XmlReadMode GetReadMode()
	{
		if ((RecordStore.IgnoreSchemaFlag == true))
		{
			return System.Data.XmlReadMode.IgnoreSchema;
		}
		return System.Data.XmlReadMode.ReadSchema;
	}

	/// <summary>
	/// Adds only the mapped columns the table does not yet have, so it is safe to call on a table
	/// that already holds some columns.
	/// </summary>
	private void EnsureColumns()
	{
		System.Data.DataColumn myNewDataColumn = default(DataColumn);
		ColumnMapping myColumnMapping = default(ColumnMapping);
		if ((this.Table() == null))
		{
			return;
		}
		if ((this.Table().Columns == null))
		{
			return;
		}
		System.Collections.ArrayList myKeysList = new System.Collections.ArrayList();
		ColumnMapping[] myAssociations = columnMappings;
		int tempAssociationsCount = 0;
		for (tempAssociationsCount = 0; tempAssociationsCount < myAssociations.Length; tempAssociationsCount++)
		{
			myColumnMapping = myAssociations[tempAssociationsCount];
			if (myColumnMapping != null)
			{
				if (this.Table().Columns.Contains(myColumnMapping.ColumnName) == false)
				{
					myNewDataColumn = new System.Data.DataColumn(myColumnMapping.ColumnName, myColumnMapping.DataType);
					// Column settings are copied from the mapping properties as they are paired
					// here: AllowDBNull from IsReadOnly and Unique from IsPrimaryKey.
					myNewDataColumn.AllowDBNull = myColumnMapping.IsReadOnly;
					myNewDataColumn.Unique = myColumnMapping.IsPrimaryKey;
					myNewDataColumn.ColumnMapping = myColumnMapping.MappingType;
					this.Table().Columns.Add(myNewDataColumn);
					// Columns whose mapping has AllowNull set are collected, in mapping-array
					// order, to form the primary key.
					if (myColumnMapping.AllowNull == true)
					{
						myKeysList.Add(myNewDataColumn);
					}
				}
			}
		}
		int tempKeysListCount = myKeysList.Count;
		// The primary key is replaced only when this call added at least one such column; if all
		// columns already existed, any existing key is left unchanged.
		if ((tempKeysListCount > 0))
		{
			System.Data.DataColumn[] tempKeys = new System.Data.DataColumn[tempKeysListCount];
			for (int i = 0; i < tempKeysListCount; i++)
			{
				tempKeys[i] = (System.Data.DataColumn)myKeysList[i];
			}
			this.Table().PrimaryKey = tempKeys;
		}
	}

	/// <summary>
	/// The new row is created by the table but is not part of its Rows until AddRow is called; on
	/// failure the error is logged and null is returned.
	/// </summary>
	public RecordView NewRow2()
	{
		RecordView myCMSContentResult = default(RecordView);

		try
		{
			if (this.Table() == null)
			{
				throw new Exception(Localizer.b("C52ynzxIw1I0Ly50vuI6MPyfcrnNixprdjQLHQOlA/GqwGWIK+UDirv326MBdUQn8p5XAlZcvTmZ0rWxgelizg==", 12));
			}
			myCMSContentResult = new RecordView(this.Table().NewRow(), false);
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("I+4vdEQNZmpwJZVHuJz0A/RlKLIBa6JYCU0EssG1xFk=", 12) + ex.Message));
			myCMSContentResult = null;
		}
		return myCMSContentResult;
	}

	public void AddRow(RecordView A_0)
	{
		System.Data.DataRow myDataRow = default(DataRow);
		object[] myDataItems = default(object[]);

		try
		{
			if (this.Table() == null)
			{
				throw new Exception(Localizer.b("8pRV69nYbqdHcIxlh35mWl5FB8w/wTV2kZz5+mBLUek=", 10));
			}
			if (this.Table().Rows == null)
			{
				throw new Exception(Localizer.b("8pRV69nYbqdHcIxlh35mWl5FB8w/wTV2kZz5+mBLUek=", 10));
			}
			if (A_0 == null)
			{
				throw new Exception(Localizer.b("CU+8S6ZoCp8X1KbYzTevkQ==", 10));
			}
			myDataRow = A_0.Row;
			if (myDataRow == null)
			{
				throw new Exception(Localizer.b("CU+8S6ZoCp8X1KbYzTevkQ==", 10));
			}
			if (myDataRow.ItemArray == null)
			{
				throw new Exception(Localizer.b("CU+8S6ZoCp8X1KbYzTevkQ==", 10));
			}
			// A row with no items is rejected before the duplicate check, because the key lookup
			// would have nothing to compare.
			if (myDataRow.ItemArray.Length == 0)
			{
				throw new Exception(Localizer.b("CU+8S6ZoCp8X1KbYzTevkQ==", 10));
			}
			// The key is the view's Name alone, so this duplicate check relies on the primary key
			// having one column.
			myDataItems = new object[] {A_0.Name};
			// ContainsKey returns false when the table has no primary key, so in that case nothing
			// is rejected here and any constraint failure comes from Rows.Add instead.
			if (this.ContainsKey(myDataItems))
			{
				throw new Exception((Localizer.b("AZb/Qbt0d8/N+Hi3yjqafn0IiLCFq8jlJ/7MHEJOnLluEhRqgixN+eyzAYhrBv2K", 10) + A_0.Name + Localizer.b("iHIBo1KDJYshbKp8+AzREw==--", 10)));
			}
			if ((this.Table() != null) && (this.Table().Rows != null) && (myDataRow != null))
			{
				this.Table().Rows.Add(myDataRow);
			}
		}
		catch (Exception ex)
		{
			// Unlike most members, this logs and then throws again, so callers such as Merge see
			// the failure; only the message text is kept in the new exception.
			string tempExceptionDesc = (Localizer.b("6+EIctrQU8/UlcD3MYJomzWoiHO6fsQu", 10) + ex.Message);
			LogError(tempExceptionDesc);
			throw new Exception(tempExceptionDesc);
		}
	}

	public void RemoveRow(RecordView A_0)
	{
		System.Data.DataRow myDataRow = default(DataRow);
		RecordView tempCMSContentResult = default(RecordView);

		try
		{
			// A missing table or row collection counts as nothing to remove and returns quietly,
			// while a bad argument throws.
			if (this.Table() == null)
			{
				return;
			}
			if (this.Table().Rows == null)
			{
				return;
			}
			if (A_0 == null)
			{
				throw new Exception(Localizer.b("/7WB7okFbu6uzWdK5IUC/Q==", 14));
			}
			myDataRow = A_0.Row;
			if ((myDataRow == null))
			{
				throw new Exception(Localizer.b("/7WB7okFbu6uzWdK5IUC/Q==", 14));
			}
			if (myDataRow.ItemArray == null)
			{
				throw new Exception(Localizer.b("C52ynzxIw1I0Ly50vuI6MPyfcrnNixprdjQLHQOlA/GqwGWIK+UDirv326MBdUQn8p5XAlZcvTmZ0rWxgelizg==", 14));
			}
			if (myDataRow.ItemArray.Length == 0)
			{
				throw new Exception(Localizer.b("C52ynzxIw1I0Ly50vuI6MPyfcrnNixprdjQLHQOlA/GqwGWIK+UDirv326MBdUQn8p5XAlZcvTmZ0rWxgelizg==", 14));
			}
			// The row is found again by Name in this table and that row is removed, so a view from
			// another store with the same name also removes the local row; an unknown name is
			// ignored.
			tempCMSContentResult = FindRow(A_0.Name);
			if ((tempCMSContentResult == null))
			{
				return;
			}
			this.Table().Rows.Remove(tempCMSContentResult.Row);
		}
		catch (Exception ex)
		{
			string tempExceptionDesc = (Localizer.b("juocLDSroD6A5I1AHD2TSg==", 14) + ex.Message);
			LogError(tempExceptionDesc);
			throw new Exception(tempExceptionDesc);
		}
	}

	public bool RemoveByKey(string A_0)
	{
		bool resultBoolean = false;
		RecordView tempCMSContentResult = default(RecordView);

		try
		{
			// Returns true when there is no table, and true for any non-empty key whether or not a
			// row was found; false only for a null or empty key or a logged exception.
			if (this.Table() == null || this.Table().Rows == null)
			{
				resultBoolean = true;
			}
			else if (!string.IsNullOrEmpty(A_0))
			{
				tempCMSContentResult = FindRow(A_0);
				if ((tempCMSContentResult != null))
				{
					this.Table().Rows.Remove(tempCMSContentResult.Row);
				}
				resultBoolean = true;
			}
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("d8ynsBu3yoB0vElDzJnpiA==", 5) + ex.Message));
		}
		return resultBoolean;
	}

	private bool ContainsKey(object[] A_0)
	{
		bool resultBoolean = false;

		try
		{
			if (this.Table() == null)
			{
				throw new Exception(Localizer.b("l2dj6KFBx99can5rsUWLQlJVt5ffRB8GIS4MHs6NhT8=", 4));
			}
			if (this.Table().Rows == null)
			{
				throw new Exception(Localizer.b("l2dj6KFBx99can5rsUWLQlJVt5ffRB8GIS4MHs6NhT8=", 4));
			}
			resultBoolean = false;
			// A key array that the helper rejects raises an exception that is caught below, so the
			// method returns false rather than throwing.
			if (ObjectArrayChecks.IsNullOrEmptyObjects(A_0))
			{
				throw new Exception(Localizer.b("l2dj6KFBx99can5rsUWLQlJVt5ffRB8GIS4MHs6NhT8=", 4));
			}
			// DataRowCollection.Contains throws MissingPrimaryKeyException when the table has no
			// key; that case is caught and logged, and false is returned.
			resultBoolean = this.Table().Rows.Contains(A_0);
		}
		catch (System.Data.MissingPrimaryKeyException e)
		{
			LogError((Localizer.b("DwhKBOzq3ZY=", 4) + e.Message));
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("l2dj6KFBx99can5rsUWLQlJVt5ffRB8GIS4MHs6NhT8=", 4) + ex.Message));
		}
		return resultBoolean;
	}

	public RecordView FindRow(string A_0)
	{
		RecordView cmsContentResult = default(RecordView);
		System.Data.DataRow myDataRow = default(DataRow);

		try
		{
			if (this.Table() == null)
			{
				throw new Exception(Localizer.b("3w63wwz6Lvn/+VRNMwOsZA==", 3));
			}
			if (this.Table().Rows == null)
			{
				throw new Exception(Localizer.b("3w63wwz6Lvn/+VRNMwOsZA==", 3));
			}
			myDataRow = null;
			if (string.IsNullOrEmpty(A_0))
			{
				throw new Exception(Localizer.b("t1XMG+hCMgRyB/ql6YHh9Q==", 3));
			}
			// Find with one value matches against the primary key; if the key has no columns or
			// more than one, the collection throws, and the error is logged and null is returned.
			myDataRow = this.Table().Rows.Find(A_0);
			if (myDataRow != null)
			{
				cmsContentResult = new RecordView(myDataRow);
			}
		}
		catch (System.Data.MissingPrimaryKeyException e)
		{
			LogError((Localizer.b("0llmbZzYRhRym6kNzJRgIg==", 3) + A_0 + Localizer.b("hzc2mgp8LZQU34t8XW69bA==", 3) + e.Message));
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("0llmbZzYRhRym6kNzJRgIg==", 3) + A_0 + Localizer.b("hzc2mgp8LZQU34t8XW69bA==", 3) + ex.Message));
		}
		return cmsContentResult;
	}

	public System.Xml.XmlNode ToXmlNode()
	{
		System.Xml.XmlNode result = default(System.Xml.XmlNode);
		System.Data.DataSet dsTable = default(System.Data.DataSet);
		System.Text.StringBuilder strBuilder = default(System.Text.StringBuilder);
		System.Xml.XmlWriterSettings xmlWriterSettings = default(System.Xml.XmlWriterSettings);
		System.Xml.XmlWriter xmlWriter = default(System.Xml.XmlWriter);
		string strXmlFragment = String.Empty;

		try
		{
			// There is no null check on the table here; a null table throws, and the exception is
			// logged and null is returned.
			dsTable = this.Table().DataSet;
			strBuilder = new System.Text.StringBuilder();
			xmlWriterSettings = new System.Xml.XmlWriterSettings();
			xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
			xmlWriter = System.Xml.XmlWriter.Create(strBuilder, xmlWriterSettings);
			// IgnoreSchema writes data only, so the output has no inline schema for ParseXml's
			// ReadSchema mode to read back.
			dsTable.WriteXml(xmlWriter, System.Data.XmlWriteMode.IgnoreSchema);
			strXmlFragment = strBuilder.ToString();
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.LoadXml(strXmlFragment);
			// The document element is the DataSet element, named TableName, which is the form
			// FromXmlNode recognizes.
			result = document.DocumentElement;
			return result;
		}
		catch (Exception ex)
		{
			LogError((Localizer.b("pQeoa9K83xXOv5RAynjemQ==", 9) + ex.Message));
		}
		return null;
	}

	public bool Merge(RecordStore A_0, bool A_1)
	{
		bool resultBoolean = false;
		System.Collections.IEnumerator r = default(IEnumerator);
		System.Data.DataRow ri = default(DataRow);
		RecordView myCMSContent = default(RecordView);
		RecordView myCMSContentResult = default(RecordView);

		if (A_0 == null)
		{
			return resultBoolean;
		}
		if (TableHelper.IsTableEmpty(A_0.Table()))
		{
			return resultBoolean;
		}
		// When this store is empty it takes over the incoming DataTable object itself, so both
		// stores then share one table and the loop below runs against rows that are already
		// present.
		if (TableHelper.IsTableEmpty(this.Table()))
		{
			this.SetTable(A_0.Table());
			resultBoolean = true;
		}
		r = A_0.Table().Rows.GetEnumerator();
		try
		{
			while (r.MoveNext())
			{
				ri = (System.Data.DataRow)r.Current;
				try
				{
					myCMSContent = new RecordView(ri);

					// Rows without a name, or with a Size of 0, are skipped entirely.
					if (myCMSContent != null && !string.IsNullOrEmpty(myCMSContent.Name) && myCMSContent.Size != 0)
					{
						myCMSContentResult = this.FindRow(myCMSContent.Name);

						if (myCMSContentResult != null)
						{
							myCMSContentResult.SetReadOnly(false);
							// The result turns true only when SameAs returns true; a matched row
							// whose SameAs returns false leaves the result as it was.
							if (myCMSContentResult.SameAs(myCMSContent, A_1))
							{
								resultBoolean = true;
							}
						}
						else
						{
							// Rows with no local match are built from this table and copied into,
							// because Rows.Add rejects a row that belongs to another table.
							myCMSContentResult = this.NewRow2();
							myCMSContentResult.CopyFrom(myCMSContent);
							this.AddRow(myCMSContentResult);
							resultBoolean = true;
						}
						// Marks every matched or added row, so a later FilterRows keeps it instead
						// of dropping it as not refreshed.
						myCMSContentResult.Visible = true;
						if (myCMSContent.Size == 0)
						{
							myCMSContentResult.Pinned = false;
						}
					}
				}
				catch (Exception ex)
				{
					LogError((Localizer.b("eZn9E5E10uYmEqmd1sQ/xzlsQQCSchzx", 15) + ex.Message));
				}
			}
		}
		finally
		{
			IDisposable disposable = r as System.IDisposable;

			if ((disposable != null))
			{
				disposable.Dispose();
			}
		}
		return resultBoolean;
	}

	/// <summary>
	/// Despite its name this does not call DataTable.AcceptChanges; it sets Visible to false and
	/// Pinned to true on every row, and a later Merge sets Visible back to true on the rows it
	/// matches or adds.
	/// </summary>
	public void AcceptChanges()
	{
		if (this.RowCount() > 0)
		{
			System.Collections.IEnumerator r = this.Table().Rows.GetEnumerator();

			try
			{
				while (r.MoveNext())
				{
					System.Data.DataRow ri = (System.Data.DataRow)r.Current;
					RecordView myCMSContent = new RecordView(ri);
					if (myCMSContent != null)
					{
						myCMSContent.Visible = false;
						myCMSContent.Pinned = true;
					}
				}
			}
			finally
			{
				System.IDisposable disposable = r as System.IDisposable;

				if ((disposable != null))
				{
					disposable.Dispose();
				}
			}
		}
	}

	public bool FilterRows()
	{
		bool resultBoolean = false;
		System.Collections.ArrayList dataRowsList = default(ArrayList);
		System.Collections.IEnumerator currentCMSContentDTRows = default(IEnumerator);
		RecordView myCMSContent = default(RecordView);
		string tempCMSContentName = default(string);
		RecordView tempCMSContent = default(RecordView);

		if ((this.RowCount() <= 0))
		{
			return resultBoolean;
		}

		dataRowsList = new System.Collections.ArrayList();
		currentCMSContentDTRows = this.Table().Rows.GetEnumerator();

		try
		{
			while (currentCMSContentDTRows.MoveNext())
			{
				myCMSContent = new RecordView((DataRow)(currentCMSContentDTRows.Current));
				if (myCMSContent == null)
				{
					continue;
				}
				// A row is dropped when it is not Visible (not touched since AcceptChanges) or not
				// Pinned.
				if (!myCMSContent.Visible || !myCMSContent.Pinned)
				{
					dataRowsList.Add(myCMSContent);
				}
				else
				{
					// Visible and pinned rows are still dropped when their lowercased path
					// contains one of the first two strings and also one of the next four.
					tempCMSContentName = myCMSContent.Path.ToLower();
					if ((tempCMSContentName.Contains(Localizer.b("fYzJEGvheeRVhNsHUJFD2A==", 0)) || tempCMSContentName.Contains(Localizer.b("jlM0chVolxBXIbuCWMGHxYP6hLSe3iMk", 0)))
						&& (tempCMSContentName.Contains(Localizer.b("sVNXwozq2NwrjCTofDsLaRQy8ZBdoQBhFEzRbIR+fL8=/", 0))
							|| tempCMSContentName.Contains(Localizer.b("AAAAAAAAAAAAAAAAAAAAAA==", 0))
							|| tempCMSContentName.Contains(Localizer.b("lsr7TDr4GYFWNQMT9udG0Q==", 0))
							|| tempCMSContentName.Contains(Localizer.b("7l22xOGA8s08TTMTWwD6mA==", 0))))
					{
						dataRowsList.Add(myCMSContent);
					}
				}
			}
		}
		finally
		{
			System.IDisposable disposable = currentCMSContentDTRows as System.IDisposable;
			if ((disposable != null))
			{
				disposable.Dispose();
			}
		}

		// Removal happens after the enumeration ends, because changing Rows while enumerating it
		// throws InvalidOperationException.
		if ((dataRowsList.Count > 0))
		{
			LogInfo(Localizer.b("p0WaDAAd2t9jvzfQAlAfmyrjs7mYZuHh05sQbRazwAg=", 0));
			currentCMSContentDTRows = dataRowsList.GetEnumerator();

			try
			{
				while (currentCMSContentDTRows.MoveNext())
				{
					tempCMSContent = (RecordView)currentCMSContentDTRows.Current;
					try
					{
						// The log message chosen says which rule selected the row: not Visible, or
						// matched by the path test.
						if (!tempCMSContent.Visible)
						{
							LogInfo(string.Format(Localizer.b("NhflLXNL5ZB4z/0GjmbsQn1/NLPjKBYd", 0), removeLogSubject, tempCMSContent.Name));
						}
						else
						{
							LogInfo(string.Format(Localizer.b("SZvpbLNqH7mLI55UEVZb/w==", 0), removeLogSubject, tempCMSContent.Name));
						}
						this.RemoveRow(tempCMSContent);
						// True if at least one removal call finished without throwing.
						resultBoolean = true;
					}
					catch (Exception ex)
					{
						// A failed removal is logged and the remaining rows are still processed.
						LogError(removeErrorPrefix + ex.Message);
					}
				}
			}
			finally
			{
				System.IDisposable disposable = currentCMSContentDTRows as System.IDisposable;
				if ((disposable != null))
				{
					disposable.Dispose();
				}
			}

		}
		return resultBoolean;
	}

	private static string Sanitize(string A_0)
	{
		string resultString = A_0;
		if (!string.IsNullOrEmpty(A_0))
		{
			// Replaces each occurrence of one fixed string with another; ParseXml compares the
			// result with the input to decide whether to log a warning.
			resultString = resultString.Replace(Localizer.b("IsFRV72mfKin3Y8Aa1Slyw==", 10), Localizer.b("H7XpFmiJ/JoNHL2L/J+aDg==", 10));
			resultString = resultString.Replace(Localizer.b("IsFRV72mfKin3Y8Aa1Slyw==", 10), Localizer.b("H7XpFmiJ/JoNHL2L/J+aDg==", 10));
			resultString = resultString.Replace(Localizer.b("IsFRV72mfKin3Y8Aa1Slyw==", 10), Localizer.b("H7XpFmiJ/JoNHL2L/J+aDg==", 10));
			resultString = resultString.Replace(Localizer.b("IsFRV72mfKin3Y8Aa1Slyw==", 10), Localizer.b("H7XpFmiJ/JoNHL2L/J+aDg==", 10));
		}
		return resultString;
	}

	/// <summary>
	/// Lock-free add: the combined delegate is stored only if the field still holds the snapshot,
	/// and otherwise the loop retries with the value another thread stored.
	/// </summary>
	public static void AddChangeHandler(RecordStore.ChangeHandler A_0)
	{
		RecordStore.ChangeHandler tempHandler = RecordStore.changeHandler;
		RecordStore.ChangeHandler @delegate;
		do
		{
			@delegate = tempHandler;
			tempHandler = System.Threading.Interlocked.CompareExchange<RecordStore.ChangeHandler>(ref RecordStore.changeHandler, (RecordStore.ChangeHandler)Delegate.Combine(@delegate, A_0), @delegate);
		}
		while ((object)@delegate != (object)tempHandler);
	}

	/// <summary>
	/// Same retry loop as AddChangeHandler, using Delegate.Remove; removing a handler that was
	/// never added leaves the field unchanged.
	/// </summary>
	public static void RemoveChangeHandler(RecordStore.ChangeHandler A_0)
	{
		RecordStore.ChangeHandler tempHandler = RecordStore.changeHandler;
		RecordStore.ChangeHandler @delegate;
		do
		{
			@delegate = tempHandler;
			tempHandler = System.Threading.Interlocked.CompareExchange<RecordStore.ChangeHandler>(ref RecordStore.changeHandler, (RecordStore.ChangeHandler)Delegate.Remove(@delegate, A_0), @delegate);
		}
		while ((object)@delegate != (object)tempHandler);
	}

	private static void OnLog(LogEntry A_0)
	{
		try
		{
			// The field is read once so a concurrent remove cannot set it to null between the
			// check and the call.
			RecordStore.ChangeHandler handler = RecordStore.changeHandler;
			if (handler != null && A_0 != null)
			{
				// Handlers always receive a null sender; any exception they throw is swallowed so
				// logging never breaks the caller.
				handler(null, A_0);
			}
		}
		catch
		{
		}
	}

	private static void Log(LogEntry A_0)
	{
		OnLog(A_0);
	}

	private static void LogInfo(string A_0)
	{
		Log(new LogEntry(LogLevel2.a, A_0));
	}

	private static void LogError(string A_0)
	{
		Log(new LogEntry(LogLevel2.h, A_0));
	}

	private static void LogWarning(string A_0)
	{
		Log(new LogEntry(LogLevel2.g, A_0));
	}

	static RecordStore()
	{
		// The same second argument is used for every string set in this constructor.
		int n = 3;
		TableName = Localizer.b("9GBvL3JEQcRb7Zb0R3ROOA==", n);
		ErrorPrefix = Localizer.b("9GBvL3JEQcRb7Zb0R3ROOA==", n);
		// Attribute mapping makes WriteXml write every column as an attribute on each row element,
		// and ReadXml expects the same form.
		mappingType = System.Data.MappingType.Attribute;
		columnMappings = new ColumnMapping[] {new ColumnMapping(ColumnNames.IndexColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.TitleColumn, typeof(string), true, false, true, mappingType, null), new ColumnMapping(ColumnNames.SummaryColumn, typeof(string), false, true, true, mappingType, null), new ColumnMapping(ColumnNames.NotesColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.VisibleColumn, typeof(bool), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.@as, typeof(bool), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.PinnedColumn, typeof(bool), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.OwnerColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.CategoryColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.LabelColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.AliasColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.PathColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.AuthorColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.KeywordsColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.VersionColumn, typeof(int), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.LocationColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.ActiveColumn, typeof(bool), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.PriorityColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.CommentColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.HiddenColumn, typeof(bool), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.HashColumn, typeof(string), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.SizeColumn, typeof(int), false, true, false, mappingType, null), new ColumnMapping(ColumnNames.TagColumn, typeof(string), false, true, false, mappingType, null)};
		removeLogSubject = Localizer.b("ikHtOidrZX0nB6zcPyCVlg==", n);
		removeErrorPrefix = Localizer.b("zABeELoit4+znv5CssysbA==", n);
	}

	/// <summary>
	/// Signature of the static log callback; OnLog passes null as sender and the built LogEntry as
	/// entry.
	/// </summary>
	public delegate void ChangeHandler(object sender, LogEntry entry);
}
