using IxvoTia.OfficeKit.Data;
using System;
using System.Data;
using System.Data.Common;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD {

	/// <summary>
	/// Eine Suchabfrage nach dem Lieferanten einer E-Rechnung (qd.q): Name und Rang der Suche, der
	/// gesuchte Wert und die SQL mit ihren Parametern. Ohne Wert wird sie übergangen (HasValue).
	/// </summary>
	internal sealed class qd<ParamType> : Iqd where ParamType : class {
		readonly ParamType value;
		readonly string sqlQuery;
		readonly Func<ParamType, DbParameter[]> parameters;

		public qd( string Name, ParamType QueryValue, string SqlQuery, int Ranking, Func<ParamType, DbParameter[]> Parameters ) {
			this.Name = Name; value = QueryValue; sqlQuery = SqlQuery; this.Ranking = Ranking; parameters = Parameters;
		}

		public string Name { get; private set; }
		public int Ranking { get; private set; }
		public bool HasValue { get { return value != null; } }
		public DataTable Query( IDbAccessHelpers db ) { return db.DbQueryTable( sqlQuery, parameters( value ) ); }
	}

	/// <summary>
	/// Dieselbe Suchabfrage für einen Wert-Typ (z. B. eine Personennummer).
	/// </summary>
	internal sealed class qds<ParamType> : Iqd where ParamType : struct {
		readonly ParamType? value;
		readonly string sqlQuery;
		readonly Func<ParamType?, DbParameter[]> parameters;

		public qds( string Name, ParamType? QueryValue, string SqlQuery, int Ranking, Func<ParamType?, DbParameter[]> Parameters ) {
			this.Name = Name; value = QueryValue; sqlQuery = SqlQuery; this.Ranking = Ranking; parameters = Parameters;
		}

		public string Name { get; private set; }
		public int Ranking { get; private set; }
		public bool HasValue { get { return value.HasValue; } }
		public DataTable Query( IDbAccessHelpers db ) { return db.DbQueryTable( sqlQuery, parameters( value ) ); }
	}
}
