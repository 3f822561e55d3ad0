// Stand-in für SimmoTech.Utils (nicht über eine Paketquelle erhältlich): schreibt DataSets und DataTables mit
// SerializationWriter und liest sie mit SerializationReader zurück: Tabellen, Spalten (Typ, Eigenschaften,
// Ausdrücke), erweiterte Eigenschaften (Text), Schlüssel, Beziehungen und die Zeilen samt Zeilenstatus und Originalwerten.
// Nur die Mitglieder, die das Programm aufruft.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using SimmoTech.Utils.Serialization;

namespace SimmoTech.Utils.Data
{
	/// <summary>Schnelle Serialisierung von DataSets und DataTables.</summary>
	public static class AdoNetHelper
	{
		#region DataSet

		/// <summary>Serialisiert ein DataSet in ein Byte-Array.</summary>
		public static byte[] SerializeDataSet(DataSet dataSet)
		{
			using (SerializationWriter writer = new SerializationWriter())
			{
				SerializeDataSet(dataSet, writer);
				return writer.ToArray();
			}
		}

		/// <summary>Schreibt ein DataSet in einen SerializationWriter.</summary>
		public static void SerializeDataSet(DataSet dataSet, SerializationWriter writer)
		{
			if (dataSet == null) throw new ArgumentNullException(nameof(dataSet));
			writer.WriteOptimized(dataSet.DataSetName);
			writer.WriteOptimized(dataSet.Namespace);
			writer.WriteOptimized(dataSet.Prefix);
			writer.WriteOptimized(dataSet.Locale.Name);
			writer.Write(dataSet.CaseSensitive);
			writer.Write(dataSet.EnforceConstraints);

			writer.WriteOptimized(dataSet.Tables.Count);
			foreach (DataTable table in dataSet.Tables)
				WriteTable(table, writer, false);

			writer.WriteOptimized(dataSet.Relations.Count);
			foreach (DataRelation relation in dataSet.Relations)
			{
				writer.WriteOptimized(relation.RelationName);
				writer.WriteOptimized(dataSet.Tables.IndexOf(relation.ParentTable));
				writer.WriteOptimized(ColumnNames(relation.ParentColumns));
				writer.WriteOptimized(dataSet.Tables.IndexOf(relation.ChildTable));
				writer.WriteOptimized(ColumnNames(relation.ChildColumns));
				writer.Write(relation.Nested);
				ForeignKeyConstraint foreignKey = relation.ChildKeyConstraint;
				writer.Write(foreignKey != null);
				if (foreignKey != null)
				{
					writer.WriteOptimized(foreignKey.ConstraintName);
					writer.WriteOptimized((int)foreignKey.UpdateRule);
					writer.WriteOptimized((int)foreignKey.DeleteRule);
					writer.WriteOptimized((int)foreignKey.AcceptRejectRule);
				}
			}
		}

		/// <summary>Liest ein DataSet aus einem Byte-Array in ein neues FastSerializableDataSet.</summary>
		public static DataSet DeserializeDataSet(byte[] data)
		{
			return DeserializeDataSet(new FastSerializableDataSet(), data);
		}

		/// <summary>Liest ein DataSet aus einem Byte-Array in <paramref name="dataSet"/> und gibt es zurück.</summary>
		public static DataSet DeserializeDataSet(DataSet dataSet, byte[] data)
		{
			using (SerializationReader reader = new SerializationReader(data))
				return DeserializeDataSet(dataSet, reader);
		}

		/// <summary>Liest ein DataSet aus einem SerializationReader in <paramref name="dataSet"/> und gibt es zurück.
		/// Tabellen und Spalten, die das Ziel schon hat (gleicher Name), werden weiterbenutzt.</summary>
		public static DataSet DeserializeDataSet(DataSet dataSet, SerializationReader reader)
		{
			if (dataSet == null) throw new ArgumentNullException(nameof(dataSet));
			string dataSetName = reader.ReadOptimizedString();
			string nameSpace = reader.ReadOptimizedString();
			string prefix = reader.ReadOptimizedString();
			string locale = reader.ReadOptimizedString();
			bool caseSensitive = reader.ReadBoolean();
			bool enforceConstraints = reader.ReadBoolean();

			dataSet.EnforceConstraints = false;
			if (!string.IsNullOrEmpty(dataSetName)) dataSet.DataSetName = dataSetName;
			dataSet.Namespace = nameSpace ?? string.Empty;
			dataSet.Prefix = prefix ?? string.Empty;
			dataSet.Locale = CultureInfo.GetCultureInfo(locale ?? string.Empty);
			dataSet.CaseSensitive = caseSensitive;

			int tableCount = reader.ReadOptimizedInt32();
			DataTable[] tables = new DataTable[tableCount];
			List<KeyValuePair<DataColumn, string>> expressions = new List<KeyValuePair<DataColumn, string>>();
			for (int i = 0; i < tableCount; i++)
				tables[i] = ReadTable(null, dataSet, reader, expressions);

			int relationCount = reader.ReadOptimizedInt32();
			for (int i = 0; i < relationCount; i++)
			{
				string relationName = reader.ReadOptimizedString();
				DataTable parent = tables[reader.ReadOptimizedInt32()];
				string[] parentColumns = reader.ReadOptimizedStringArray();
				DataTable child = tables[reader.ReadOptimizedInt32()];
				string[] childColumns = reader.ReadOptimizedStringArray();
				bool nested = reader.ReadBoolean();
				bool hasForeignKey = reader.ReadBoolean();
				string constraintName = null;
				Rule updateRule = Rule.Cascade, deleteRule = Rule.Cascade;
				AcceptRejectRule acceptRejectRule = AcceptRejectRule.None;
				if (hasForeignKey)
				{
					constraintName = reader.ReadOptimizedString();
					updateRule = (Rule)reader.ReadOptimizedInt32();
					deleteRule = (Rule)reader.ReadOptimizedInt32();
					acceptRejectRule = (AcceptRejectRule)reader.ReadOptimizedInt32();
				}
				if (dataSet.Relations.Contains(relationName))
					continue;
				DataRelation relation = new DataRelation(relationName, Columns(parent, parentColumns), Columns(child, childColumns), hasForeignKey);
				dataSet.Relations.Add(relation);
				relation.Nested = nested;
				if (hasForeignKey && relation.ChildKeyConstraint != null)
				{
					ForeignKeyConstraint foreignKey = relation.ChildKeyConstraint;
					if (!string.IsNullOrEmpty(constraintName) && !child.Constraints.Contains(constraintName))
						foreignKey.ConstraintName = constraintName;
					foreignKey.UpdateRule = updateRule;
					foreignKey.DeleteRule = deleteRule;
					foreignKey.AcceptRejectRule = acceptRejectRule;
				}
			}

			// Ausdrücke erst jetzt: sie dürfen sich auf Beziehungen (Parent/Child) beziehen.
			foreach (KeyValuePair<DataColumn, string> expression in expressions)
				expression.Key.Expression = expression.Value;

			dataSet.EnforceConstraints = enforceConstraints;
			return dataSet;
		}

		#endregion

		#region DataTable

		/// <summary>Schreibt eine DataTable in einen SerializationWriter.</summary>
		public static void SerializeDataTable(DataTable table, SerializationWriter writer)
		{
			if (table == null) throw new ArgumentNullException(nameof(table));
			WriteTable(table, writer, true);
		}

		/// <summary>Liest eine mit SerializeDataTable geschriebene Tabelle in eine neue DataTable.</summary>
		public static DataTable DeserializeDataTable(SerializationReader reader)
		{
			return DeserializeDataTable(new DataTable(), reader);
		}

		/// <summary>Liest eine mit SerializeDataTable geschriebene Tabelle in <paramref name="table"/>.</summary>
		internal static DataTable DeserializeDataTable(DataTable table, SerializationReader reader)
		{
			List<KeyValuePair<DataColumn, string>> expressions = new List<KeyValuePair<DataColumn, string>>();
			ReadTable(table, null, reader, expressions);
			// Allein geschrieben, ohne die Beziehungen des DataSets: ein Ausdruck, der sich nicht binden lässt
			// (Parent/Child), bleibt eine schreibgeschützte Spalte mit den geschriebenen Werten.
			foreach (KeyValuePair<DataColumn, string> expression in expressions)
			{
				try
				{
					expression.Key.Expression = expression.Value;
				}
				catch (EvaluateException)
				{
					expression.Key.ReadOnly = true;
				}
			}
			return table;
		}

		#endregion

		#region Tabelle schreiben und lesen

		// Bits der Spaltenbeschreibung
		private const int ColAllowDBNull = 1;
		private const int ColAutoIncrement = 2;
		private const int ColReadOnly = 4;
		private const int ColCaption = 8;
		private const int ColExpression = 16;
		private const int ColDefaultValue = 32;
		private const int ColMaxLength = 64;
		private const int ColDateTimeMode = 128;
		private const int ColMapping = 256;
		private const int ColNamespace = 512;
		private const int ColPrefix = 1024;

		/// <param name="standalone">Allein (ohne DataSet) geschrieben: auch die Werte der Ausdrucksspalten.</param>
		private static void WriteTable(DataTable table, SerializationWriter writer, bool standalone)
		{
			writer.WriteOptimized(table.TableName);
			writer.WriteOptimized(table.Namespace);
			writer.WriteOptimized(table.Prefix);
			writer.Write(table.CaseSensitive);
			// Erweiterte Eigenschaften mit Text als Schlüssel und Wert (so die Abfrage "SELECT", nach der der
			// DataBaseManager ein DataSet aus einer Datei zurückschreibt); andere reisen nicht mit.
			List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
			foreach (System.Collections.DictionaryEntry property in table.ExtendedProperties)
				if (property.Key is string key && property.Value is string value)
					properties.Add(new KeyValuePair<string, string>(key, value));
			writer.WriteOptimized(properties.Count);
			foreach (KeyValuePair<string, string> property in properties)
			{
				writer.WriteOptimized(property.Key);
				writer.WriteOptimized(property.Value);
			}

			DataColumnCollection columns = table.Columns;
			writer.WriteOptimized(columns.Count);
			foreach (DataColumn column in columns)
			{
				bool hasExpression = !string.IsNullOrEmpty(column.Expression);
				BitVector32 flags = new BitVector32();
				flags[ColAllowDBNull] = column.AllowDBNull;
				flags[ColAutoIncrement] = column.AutoIncrement;
				flags[ColReadOnly] = column.ReadOnly && !hasExpression;
				flags[ColCaption] = column.Caption != column.ColumnName;
				flags[ColExpression] = hasExpression;
				flags[ColDefaultValue] = !(column.DefaultValue is DBNull);
				flags[ColMaxLength] = column.MaxLength != -1;
				flags[ColDateTimeMode] = column.DateTimeMode != DataSetDateTime.UnspecifiedLocal;
				flags[ColMapping] = column.ColumnMapping != MappingType.Element;
				flags[ColNamespace] = column.Namespace != table.Namespace;
				flags[ColPrefix] = !string.IsNullOrEmpty(column.Prefix);

				writer.WriteOptimized(column.ColumnName);
				writer.WriteOptimized(column.DataType);
				writer.WriteOptimized(flags);
				if (flags[ColAutoIncrement])
				{
					writer.Write(column.AutoIncrementSeed);
					writer.Write(column.AutoIncrementStep);
				}
				if (flags[ColCaption]) writer.WriteOptimized(column.Caption);
				if (flags[ColExpression]) writer.WriteOptimized(column.Expression);
				if (flags[ColDefaultValue]) writer.WriteObject(column.DefaultValue);
				if (flags[ColMaxLength]) writer.WriteOptimized(column.MaxLength);
				if (flags[ColDateTimeMode]) writer.WriteOptimized((int)column.DateTimeMode);
				if (flags[ColMapping]) writer.WriteOptimized((int)column.ColumnMapping);
				if (flags[ColNamespace]) writer.WriteOptimized(column.Namespace);
				if (flags[ColPrefix]) writer.WriteOptimized(column.Prefix);
			}

			// Primärschlüssel und weitere eindeutige Schlüssel
			UniqueConstraint primaryKey = null;
			List<UniqueConstraint> uniques = new List<UniqueConstraint>();
			foreach (Constraint constraint in table.Constraints)
			{
				UniqueConstraint unique = constraint as UniqueConstraint;
				if (unique == null) continue;
				if (unique.IsPrimaryKey) primaryKey = unique;
				else uniques.Add(unique);
			}
			writer.Write(primaryKey != null);
			if (primaryKey != null)
			{
				writer.WriteOptimized(primaryKey.ConstraintName);
				writer.WriteOptimized(ColumnNames(primaryKey.Columns));
			}
			writer.WriteOptimized(uniques.Count);
			foreach (UniqueConstraint unique in uniques)
			{
				writer.WriteOptimized(unique.ConstraintName);
				writer.WriteOptimized(ColumnNames(unique.Columns));
			}

			// Zeilen: Status, dann die Werte (Original- und/oder aktuelle Version); Ausdrucksspalten nur allein.
			List<DataColumn> valueColumns = new List<DataColumn>();
			foreach (DataColumn column in columns)
				if (standalone || string.IsNullOrEmpty(column.Expression))
					valueColumns.Add(column);
			writer.WriteOptimized(table.Rows.Count);
			foreach (DataRow row in table.Rows)
			{
				DataRowState state = row.RowState;
				writer.WriteOptimized((int)state);
				if (state == DataRowState.Deleted || state == DataRowState.Modified)
					foreach (DataColumn column in valueColumns)
						writer.WriteObject(row[column, DataRowVersion.Original]);
				if (state != DataRowState.Deleted)
					foreach (DataColumn column in valueColumns)
						writer.WriteObject(row[column, DataRowVersion.Current]);
				writer.WriteOptimized(row.RowError.Length == 0 ? null : row.RowError);
			}
		}

		private static DataTable ReadTable(DataTable table, DataSet dataSet, SerializationReader reader, List<KeyValuePair<DataColumn, string>> expressions)
		{
			string tableName = reader.ReadOptimizedString();
			string nameSpace = reader.ReadOptimizedString();
			string prefix = reader.ReadOptimizedString();
			bool caseSensitive = reader.ReadBoolean();
			int propertyCount = reader.ReadOptimizedInt32();
			List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>(propertyCount);
			for (int i = 0; i < propertyCount; i++)
				properties.Add(new KeyValuePair<string, string>(reader.ReadOptimizedString(), reader.ReadOptimizedString()));

			bool standalone = dataSet == null;
			if (table == null)
			{
				if (dataSet.Tables.Contains(tableName, nameSpace ?? string.Empty))
					table = dataSet.Tables[tableName, nameSpace ?? string.Empty];
				else
				{
					table = new DataTable(tableName, nameSpace ?? string.Empty);
					dataSet.Tables.Add(table);
				}
			}
			else
			{
				table.TableName = tableName ?? string.Empty;
				table.Namespace = nameSpace ?? string.Empty;
			}
			table.Prefix = prefix ?? string.Empty;
			table.CaseSensitive = caseSensitive;
			foreach (KeyValuePair<string, string> property in properties)
				table.ExtendedProperties[property.Key] = property.Value;

			int columnCount = reader.ReadOptimizedInt32();
			List<DataColumn> valueColumns = new List<DataColumn>(columnCount);
			List<DataColumn> readOnlyColumns = new List<DataColumn>();
			for (int i = 0; i < columnCount; i++)
			{
				string columnName = reader.ReadOptimizedString();
				Type dataType = reader.ReadOptimizedType();
				BitVector32 flags = reader.ReadOptimizedBitVector32();
				long seed = 0, step = 1;
				if (flags[ColAutoIncrement])
				{
					seed = reader.ReadInt64();
					step = reader.ReadInt64();
				}
				string caption = flags[ColCaption] ? reader.ReadOptimizedString() : null;
				string expression = flags[ColExpression] ? reader.ReadOptimizedString() : null;
				object defaultValue = flags[ColDefaultValue] ? reader.ReadObject() : DBNull.Value;
				int maxLength = flags[ColMaxLength] ? reader.ReadOptimizedInt32() : -1;
				DataSetDateTime dateTimeMode = flags[ColDateTimeMode] ? (DataSetDateTime)reader.ReadOptimizedInt32() : DataSetDateTime.UnspecifiedLocal;
				MappingType mapping = flags[ColMapping] ? (MappingType)reader.ReadOptimizedInt32() : MappingType.Element;
				string columnNamespace = flags[ColNamespace] ? reader.ReadOptimizedString() : null;
				string columnPrefix = flags[ColPrefix] ? reader.ReadOptimizedString() : null;

				DataColumn column = table.Columns[columnName];
				if (column == null)
				{
					column = new DataColumn(columnName, dataType);
					column.AllowDBNull = flags[ColAllowDBNull];
					if (flags[ColAutoIncrement])
					{
						column.AutoIncrement = true;
						column.AutoIncrementSeed = seed;
						column.AutoIncrementStep = step;
					}
					if (caption != null) column.Caption = caption;
					if (flags[ColDefaultValue]) column.DefaultValue = defaultValue;
					if (flags[ColMaxLength]) column.MaxLength = maxLength;
					if (flags[ColDateTimeMode]) column.DateTimeMode = dateTimeMode;
					if (flags[ColMapping]) column.ColumnMapping = mapping;
					if (columnNamespace != null) column.Namespace = columnNamespace;
					if (columnPrefix != null) column.Prefix = columnPrefix;
					table.Columns.Add(column);
					if (expression != null)
						expressions.Add(new KeyValuePair<DataColumn, string>(column, expression));
					else if (flags[ColReadOnly])
						readOnlyColumns.Add(column);
				}
				else if (column.ReadOnly && string.IsNullOrEmpty(column.Expression))
				{
					// Vorhandene schreibgeschützte Spalte: nur während des Ladens beschreibbar.
					column.ReadOnly = false;
					readOnlyColumns.Add(column);
				}
				if (expression == null || standalone)
					valueColumns.Add(string.IsNullOrEmpty(column.Expression) ? column : null);
			}

			bool hasPrimaryKey = reader.ReadBoolean();
			if (hasPrimaryKey)
			{
				string constraintName = reader.ReadOptimizedString();
				DataColumn[] keyColumns = Columns(table, reader.ReadOptimizedStringArray());
				if (table.PrimaryKey.Length == 0)
				{
					if (!string.IsNullOrEmpty(constraintName) && !table.Constraints.Contains(constraintName))
						table.Constraints.Add(new UniqueConstraint(constraintName, keyColumns, true));
					else
						table.PrimaryKey = keyColumns;
				}
			}
			int uniqueCount = reader.ReadOptimizedInt32();
			for (int i = 0; i < uniqueCount; i++)
			{
				string constraintName = reader.ReadOptimizedString();
				DataColumn[] uniqueColumns = Columns(table, reader.ReadOptimizedStringArray());
				if (FindUnique(table, uniqueColumns) == null)
				{
					if (!string.IsNullOrEmpty(constraintName) && !table.Constraints.Contains(constraintName))
						table.Constraints.Add(new UniqueConstraint(constraintName, uniqueColumns, false));
					else
						table.Constraints.Add(new UniqueConstraint(uniqueColumns, false));
				}
			}

			int rowCount = reader.ReadOptimizedInt32();
			table.BeginLoadData();
			try
			{
				for (int i = 0; i < rowCount; i++)
				{
					DataRowState state = (DataRowState)reader.ReadOptimizedInt32();
					DataRow row = table.NewRow();
					ReadValues(row, valueColumns, reader);
					table.Rows.Add(row);
					if (state != DataRowState.Added)
					{
						row.AcceptChanges();
						if (state == DataRowState.Modified)
						{
							row.BeginEdit();
							ReadValues(row, valueColumns, reader);
							row.EndEdit();
							if (row.RowState == DataRowState.Unchanged)
								row.SetModified();
						}
						else if (state == DataRowState.Deleted)
							row.Delete();
					}
					string rowError = reader.ReadOptimizedString();
					if (rowError != null)
						row.RowError = rowError;
				}
			}
			finally
			{
				table.EndLoadData();
			}
			foreach (DataColumn column in readOnlyColumns)
				column.ReadOnly = true;
			return table;
		}

		private static void ReadValues(DataRow row, List<DataColumn> valueColumns, SerializationReader reader)
		{
			foreach (DataColumn column in valueColumns)
			{
				object value = reader.ReadObject();
				if (column != null)
					row[column] = value ?? DBNull.Value;
			}
		}

		private static UniqueConstraint FindUnique(DataTable table, DataColumn[] columns)
		{
			foreach (Constraint constraint in table.Constraints)
			{
				UniqueConstraint unique = constraint as UniqueConstraint;
				if (unique == null || unique.Columns.Length != columns.Length) continue;
				if (Array.TrueForAll(columns, column => Array.IndexOf(unique.Columns, column) >= 0))
					return unique;
			}
			return null;
		}

		private static string[] ColumnNames(DataColumn[] columns)
		{
			string[] names = new string[columns.Length];
			for (int i = 0; i < columns.Length; i++)
				names[i] = columns[i].ColumnName;
			return names;
		}

		private static DataColumn[] Columns(DataTable table, string[] names)
		{
			DataColumn[] columns = new DataColumn[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				columns[i] = table.Columns[names[i]];
				if (columns[i] == null)
					throw new System.Runtime.Serialization.SerializationException(string.Format("Spalte {0} fehlt in Tabelle {1}.", names[i], table.TableName));
			}
			return columns;
		}

		#endregion
	}
}
