/*
 * Extension methods that turn a name, a value and an SQL template into an Iqd query item. Each
 * overload derives parameter names from the name, fills the template's format placeholders with
 * those names, and passes a rank. It also passes a factory that creates DbParameters through the
 * same db helper under the same names.
 */
using IxvoTia.OfficeKit.Data;
using System;
using System.Data.Common;
using System.Linq;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD {

	internal static class qd {

		public static Iqd q( this IDbAccessHelpers db, string Name, string QueryValue, string SqlQuery, int Ranking )
		{
			// A string is a reference type, so it goes straight to the generic overload.
			return db.q<string>( Name, QueryValue, SqlQuery, Ranking );
		}

		public static Iqd q<ParamType>( this IDbAccessHelpers db, string Name, ParamType QueryValue, string SqlQuery, int Ranking ) where ParamType : class
		{
			string techName = GetTechnicalName( Name );
			// The template's {0} becomes "@"+techName, and the factory reuses that name so the SQL
			// text and the parameter match.
			return new qd<ParamType>( Name, QueryValue, string.Format( SqlQuery, $"@{techName}" ), Ranking, ( p ) => new DbParameter[] { db.CreateParameter( p, techName ) } );
		}

		public static Iqd q( this IDbAccessHelpers db, string Name, int? QueryValue, string SqlQuery, int Ranking )
		{
			string techName = GetTechnicalName( Name );
			return new qds<int>( Name, QueryValue, string.Format( SqlQuery, $"@{techName}" ), Ranking, ( p ) => new DbParameter[] { db.CreateParameter( p, techName ) } );
		}

        public static Iqd q(this IDbAccessHelpers db, string Name, string[] QueryValue, string SqlQuery, int Ranking)
        {
            string techName = GetTechnicalName( Name );
			// An empty array is stored as null. Two values under "Art-Nr" fill {0} with
			// "@ArtNr0,@ArtNr1", and the factory numbers the parameters the same way.
			return new qd<string[]>( Name, QueryValue == null || QueryValue.Length == 0 ? null : QueryValue,
									 string.Format( SqlQuery, $"{ ( QueryValue == null ? "" : string.Join( ",", QueryValue.Select( ( a, i ) => $"@{techName}{i}" ) ) )}" ),
									 Ranking,
                                     ( p ) => p?.Select( ( a, i ) => db.CreateParameter( a, $"{techName}{i}" ) ).ToArray() );

        }

		public static Iqd q( this IDbAccessHelpers db, string Name, ZF_LieferantInfo owner, ZF_LieferantInfo.na[] qValues, string SqlQuery, int Ranking )
		{
			string techName = GetTechnicalName( Name );
			// Each entry fills its own format slot ({0}, {1}, …). Values are read from owner only
			// when the factory runs.
			return new qd<ZF_LieferantInfo.na[]>( Name, qValues == null || qValues.Length == 0 ? null : qValues,
				string.Format( SqlQuery, ( qValues ?? new ZF_LieferantInfo.na[0] ).Select( a => $"@{a.n.GetTechnicalName()}" ).ToArray() ), Ranking,
				( p ) => p.Select( qv => db.CreateParameter( qv.PropertyAccess( owner ), qv.n.GetTechnicalName() ) ).ToArray() );
		}

		private static string GetTechnicalName( this string Name )
		{
			// "Lief-Nr 2" becomes "LiefNr2".
			return Name.Replace( " ", "" ).Replace( "-", "" ).Replace( "ä", "ae" );
		}
	}
}
