using System;
using System.Data.SQLite;
using System.IO;

using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
	/// <summary>
	/// Index storage read directly from an encrypted volume; it is read-only and needs no locking.
	/// </summary>
	public sealed class EncryptedVolumeIndexInfo : IndexInfo
	{
		public EncryptedVolumeIndexInfo( EncryptedVolume volume, string strBaseName )
			: base( strBaseName )
		{
			if( volume == null )
				throw new ArgumentNullException( "volume" );

			m_volume = volume;
		}

		/// <summary>
		/// Index files live inside the volume, so the index always reports that it exists.
		/// </summary>
		public override bool Exists { get { return true; } }

		protected override IndexInfo CloneCore() { return new EncryptedVolumeIndexInfo( this ); }

		protected override Scope TryLockReadCore( out bool bLocked )
		{
			// don't need to lock anything to access this creature
			bLocked = true;
			// Reads always succeed without taking a lock because nothing can write to the volume.
			return Scope.Empty;
		}
		protected override Scope TryLockWriteCore( out bool bLocked, bool bForceCreate )
		{
			// can't write this creature
			bLocked = false;
			return Scope.Empty;
		}

		protected override Stream OpenStreamCore( IndexComponent component, IndexMode mode )
		{
			// volume is open read-only for the life of the index
			if( mode != IndexMode.ReadOnly )
				throw new NotSupportedException();

			// The component file name is BaseName plus the component extension, so "text" with
			// "idx" becomes "text.idx".
			return m_volume.OpenStream( BaseName + "." + component.Extension );
		}
		protected override System.Data.IDbConnection OpenConnectionCore( IndexComponent component, IndexMode mode )
		{
			if( mode != IndexMode.ReadOnly )
				throw new NotSupportedException();

			return m_volume.OpenDatabase( BaseName + "." + component.Extension );
		}

		protected override bool UnsafeDeleteCore()
		{
			// can't delete a Volume
			throw new NotSupportedException();
		}

		protected override void Dispose( bool disposing )
		{
			try
			{
				if (disposing)
					DisposableUtility.Dispose( ref m_volume );
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Each clone holds its own volume instance, so disposing one clone leaves the others
		/// working.
		/// </summary>
		private EncryptedVolumeIndexInfo( EncryptedVolumeIndexInfo info )
			: base( info )
		{
			// get and retain a new instance of the Volume, so it will be closed when the Index is disposed of
			m_volume = info.m_volume.Clone();
		}

		private EncryptedVolume m_volume;
	}
}
