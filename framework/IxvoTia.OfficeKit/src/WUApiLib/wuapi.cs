/*
 * Declares embedded COM interop types for the Windows Update Agent API, marked with TypeIdentifier
 * so the runtime can match them to the type library's own types. Control flows from new
 * UpdateSession(), which the CoClass attribute turns into creation of UpdateSessionClass. From the
 * session, CreateUpdateSearcher leads to Search, whose ISearchResult.Updates can be enumerated
 * into update objects. Each IUpdate exposes Categories, a collection of ICategory, and
 * CreateUpdateInstaller gives an IUpdateInstaller whose IsBusy can be checked. Early-bound calls
 * go through vtable slots in declaration order, so members and _VtblGap placeholders must keep
 * their order.
 */
namespace WUApiLib
{
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// The scope GUID and name let the runtime treat this embedded enum as the type library's
	/// DownloadPriority, so the numeric values must match the library's.
	/// </summary>
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute(
	 "b596cc9f-56e5-419e-a622-e01bb457431e", "WUApiLib.DownloadPriority")]
	public enum DownloadPriority
	{
		
		/// <summary>
		/// Numbering starts at 1, so default(DownloadPriority), which is 0, has no name here.
		/// </summary>
		dpLow = 1,

		
		dpNormal = 2,

		
		/// <summary>
		/// Values rise with priority: dpLow 1 through dpExtraHigh 4, so ordinary numeric comparison
		/// orders priorities.
		/// </summary>
		dpHigh = 3,

		
		dpExtraHigh = 4
	}

	

	


	/// <summary>
	/// DefaultMember("Name") together with DispId 0 on Name makes the category name the object's
	/// default value for late-bound callers.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "81DDC1B8-9D35-47A6-B471-5B80F519223B")]
	[global::System.Reflection.DefaultMemberAttribute("Name")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface ICategory
	{
		
		[global::System.Runtime.InteropServices.DispIdAttribute(0)]
		string Name
		{
			// InternalCall marks the getter as having no managed body; the BStr return is
			// converted into a managed string.
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(0)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}
	}

	

	

	

	

	

	

	

	

	

	

	

	

	

	
	


	/// <summary>
	/// The categories of an update; enumerable through _NewEnum (DispId -4). Item is the default
	/// member (the indexer). The members stand in type-library order: Item, _NewEnum, Count.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "3A56BFB8-576C-43F7-9335-FE4838FD7E37")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface ICategoryCollection : global::System.Collections.IEnumerable
	{
		/// <summary>
		/// DispId 0 makes the indexer the default member; a zero-based index is passed through to
		/// the COM object.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(0)]
		ICategory this[int index]
		{
			// Marshaling the return as Interface wraps the returned pointer in a runtime-callable
			// wrapper typed as ICategory.
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// DispId -4 is the standard enumerator id. The custom marshaler turns the returned
		/// IEnumVARIANT into an IEnumerator, so foreach works over the collection, and new binds
		/// IEnumerable.GetEnumerator to this COM member.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(-4)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(
		 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return:
		 global::System.Runtime.InteropServices.MarshalAs(
		 global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler,
		 MarshalTypeRef = typeof(global::System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
		new global::System.Collections.IEnumerator GetEnumerator();

		/// <summary>
		/// The DispId must equal the type library's id for Count, because late-bound calls find the
		/// member by that number.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743809)]
		int Count
		{
			// Count comes back as a plain int; with no elements it is 0, and indexes run from 0 to
			// Count - 1.
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
	}


	/// <summary>
	/// DefaultMember("Title") makes Title the default value of an update object for late-bound
	/// callers.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Reflection.DefaultMemberAttribute("Title")]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "6A92B07A-D821-4682-B423-5C805022CC4D")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface IUpdate
	{
		
		/// <summary>
		/// Title uses DispId 0, matching the DefaultMember attribute on the interface.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(0)]
		string Title
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(0)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}

		
		/// <summary>
		/// Returns the update's categories as an ICategoryCollection that can be enumerated or
		/// indexed.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
		WUApiLib.ICategoryCollection Categories
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		
		/// <summary>
		/// Description is returned as a BStr and converted into a managed string.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743816)]
		string Description
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743816)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}

		
		/// <summary>
		/// A bool return on a COM interface defaults to VARIANT_BOOL marshaling, where 0 is false
		/// and -1 is true.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743827)]
		bool IsMandatory
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743827)]
			get;
		}

		
		/// <summary>
		/// The severity comes back as a BStr string, not an enum, so callers compare it as text.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743834)]
		string MsrcSeverity
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743834)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}

		
		/// <summary>
		/// Maps onto the embedded UpdateType enum, whose values 1 and 2 must match the library's.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743843)]
		WUApiLib.UpdateType Type
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743843)]
			get;
		}

		
		/// <summary>
		/// Maps onto the embedded DownloadPriority enum declared above, with values 1 to 4.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743851)]
		WUApiLib.DownloadPriority DownloadPriority
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743851)]
			get;
		}

		

		

		

		

	}

	

	 

	


	/// <summary>
	/// Only IsBusy is declared on the installer, so it is the single member reachable from managed
	/// code.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "7B929C68-CCDC-4226-96B1-8724600B54C2")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface IUpdateInstaller
	{
		
		/// <summary>
		/// The DispId is the type library's id for IsBusy; the getter repeats it like the other
		/// properties here.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743820)]
		bool IsBusy
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1610743820)]
			get;
		}
	}

	


	/// <summary>
	/// The scope GUID and name tie this embedded enum to the library's UpdateType; the values start
	/// at 1, so 0 has no name.
	/// </summary>
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute(
	 "b596cc9f-56e5-419e-a622-e01bb457431e", "WUApiLib.UpdateType")]
	public enum UpdateType
	{
		
		/// <summary>
		/// utSoftware is 1 and utDriver is 2, matching the values the COM object returns.
		/// </summary>
		utSoftware = 1,

		
		utDriver = 2
	}

	

	

	

	

	

	

	

	/// <summary>
	/// The session of the Windows Update Agent; creates the searcher and the installer. Embedded
	/// like the other interfaces here; _VtblGap members stand for the slots not used, so the used
	/// ones keep their type-library position.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "816858A4-260D-4260-933A-2585F1ABC76B")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface IUpdateSession
	{
		/// <summary>
		/// The runtime reads a method named _VtblGap followed by a sequence number, an underscore
		/// and a count as a placeholder for that many vtable slots, so five slots come before
		/// CreateUpdateSearcher.
		/// </summary>
		void _VtblGap1_5();

		/// <summary>
		/// Returns a new searcher, marshaled as an interface pointer into IUpdateSearcher, on which
		/// Search can then be called.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743813)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(
		 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return:
		 global::System.Runtime.InteropServices.MarshalAs(
		 global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		IUpdateSearcher CreateUpdateSearcher();

		/// <summary>
		/// Reserves one slot between the two creation methods so that CreateUpdateInstaller lands
		/// on its type-library position.
		/// </summary>
		void _VtblGap2_1();

		/// <summary>
		/// Returns an installer marshaled as an IUpdateInstaller wrapper.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743815)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(
		 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return:
		 global::System.Runtime.InteropServices.MarshalAs(
		 global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		IUpdateInstaller CreateUpdateInstaller();
	}

	/// <summary>
	/// The creatable session object (CLSID of the UpdateSession coclass); "new UpdateSession()"
	/// creates the COM object.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "816858A4-260D-4260-933A-2585F1ABC76B")]
	[global::System.Runtime.InteropServices.CoClassAttribute(typeof(UpdateSessionClass))]
	public interface UpdateSession : IUpdateSession
	{
	}

	/// <summary>
	/// ComImport with this GUID makes the GUID the CLSID that is activated when code writes new
	/// UpdateSession(). ClassInterfaceType.None keeps a class interface from being generated, so
	/// callers work through the session interfaces.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "4CB43D7F-7EEE-4906-8698-60DA1C38F2FE")]
	[global::System.Runtime.InteropServices.ClassInterfaceAttribute(
	 global::System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class UpdateSessionClass
	{
	}

	/// <summary>
	/// Searches updates by a criterion such as "IsInstalled=0".
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "8F45ABF1-F9AE-4B95-A933-F0F66E5056EA")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface IUpdateSearcher
	{
		/// <summary>
		/// Reserves twelve slots so that Search lands on its type-library position.
		/// </summary>
		void _VtblGap1_12();

		/// <summary>
		/// The criteria string is passed in as a BStr and the result comes back as an ISearchResult
		/// wrapper. The search is synchronous, so the call returns only when the result is
		/// available.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743820)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(
		 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return:
		 global::System.Runtime.InteropServices.MarshalAs(
		 global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		ISearchResult Search(
			[global::System.Runtime.InteropServices.In]
			[global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.BStr)]
			string criteria);
	}

	/// <summary>
	/// The result of a search; Updates holds the updates found.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "D40CFF62-E08C-4498-941A-01E25F0FD33C")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface ISearchResult
	{
		/// <summary>
		/// Reserves two slots before Updates so that its getter lands on its type-library position.
		/// </summary>
		void _VtblGap1_2();

		/// <summary>
		/// Returns the updates found as an IUpdateCollection.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(1610743811)]
		IUpdateCollection Updates
		{
			// Marshaling the return as Interface wraps the collection pointer in a
			// runtime-callable wrapper.
			[global::System.Runtime.CompilerServices.MethodImplAttribute(
			 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return:
			 global::System.Runtime.InteropServices.MarshalAs(
			 global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// A list of updates, enumerable through _NewEnum (DispId -4), the third slot after Item's
	/// getter and setter.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.GuidAttribute(
	 "07F7438C-7709-4CA5-B518-91279288134E")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	public interface IUpdateCollection : global::System.Collections.IEnumerable
	{
		/// <summary>
		/// Reserves two slots so that GetEnumerator lands on its type-library position.
		/// </summary>
		void _VtblGap1_2();

		/// <summary>
		/// The custom marshaler turns IEnumVARIANT into an IEnumerator whose elements arrive as
		/// object, so a foreach needs a cast, for example to IUpdate, to reach update members.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(-4)]
		[global::System.Runtime.CompilerServices.MethodImplAttribute(
		 global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return:
		 global::System.Runtime.InteropServices.MarshalAs(
		 global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler,
		 MarshalTypeRef = typeof(global::System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
		new global::System.Collections.IEnumerator GetEnumerator();
	}
}
