using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Shared
{
	// Just a wrapper around some constant strings
	internal sealed class AssemblyVersion
	{
		internal const string PublicKeyToken = "7dd5c3163f2cd0cb";

		public const string MajorMinor = "16.1";
		public const string Build = "20161";
		public const string Revision = "2156";
		public const string Version = "16.1.20161.2156";
		public const string ToolBoxBitmapFolder = "ToolboxBitmaps.CLR2.";
		public const string CompanyName = "Infragistics Inc.";
		public const string EndCopyrightYear = "2016";
		public const string SatelliteContractVersion = "16.1.0.0";
		public const string Configuration = "Release";

		/// <summary>
		/// This is being used for design-time assemblies.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string UnitTestPublicKey = "00240000048000009400000006020000002400005253413100040000010001009d36715990915d884d630c397a6cd086373bc6d2790a6908be054327bad89268a3d5786ab19a7bd6035483894b28ec93e6d70ee3c56dfc9255310bc19efc9fc303e31b5944d2574ec350178d32ce46180f63e1d42cfa11b2e43c0b2d86b765544c8f47e1e94e4c56d3255e9c0440c5c21099226b36c9b9a0839a804d314277c2";

		// we should never be able to instantiate this class
		private AssemblyVersion() { }
	}
}
