using System;

namespace Alsanor.Foundation.Sqlite
{
	[Flags]
	public enum SQLiteOpenFlags
	{
		/// <summary>
		/// ReadOnly and ReadWrite are alternatives. Create is combined with ReadWrite.
		/// </summary>
		ReadOnly = 1,
		ReadWrite = 2,
		Create = 4,
		NoMutex = 0x8000,
		FullMutex = 0x10000,
		SharedCache = 0x20000,
		PrivateCache = 0x40000,
		ProtectionComplete = 0x00100000,
		ProtectionCompleteUnlessOpen = 0x00200000,
		ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
		ProtectionNone = 0x00400000
	}
	[Flags]
	public enum CreateFlags
	{
		None = 0x000,
		ImplicitPK = 0x001, // create a primary key for field called 'Id' (Orm.ImplicitPkName)
		ImplicitIndex = 0x002, // create an index for fields ending in 'Id' (Orm.ImplicitIndexSuffix)

		/// <summary>
		/// Equals ImplicitPK | ImplicitIndex, that is 1 | 2 = 3.
		/// </summary>
		AllImplicit = 0x003, // do both above

		AutoIncPK = 0x0004 // force PK field to be auto inc
	}
}
