using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class EXTSSTRecord : Biff8RecordBase
    {
		private const ushort BucketSize = 8;

		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			if( loadManager.DeferredSstRecordPosition != null ) {
				/*
				 * We don't yet know how many SST records there are, and we need the total size of the SST
				 * to know how many buckets this EXTSST should have. Therefore we notedly defer any meaningful
				 * parsing of this record until we get to our next stop: the SST record. Record this position so
				 * we can come back to it:
				 */
				loadManager.DeferredExtSstRecordPosition = loadManager.CurrentRecordStream.GetStartOfRecord();
				return;
			}
			
			ushort stringsIndexedPerBucket = loadManager.CurrentRecordStream.ReadUInt16();
			
			if( stringsIndexedPerBucket == 0) {
				return;
			}
			
			int sharedStringCount = loadManager.SharedStringTable.Count;
			
			if( sharedStringCount > 0 ) {
				int bucketCount = ((sharedStringCount - 1) /( int ) stringsIndexedPerBucket) + 1;
				for (int i = 0; i < bucketCount; i++) {
					if( loadManager.CurrentRecordStream.Position == loadManager.CurrentRecordStream.Length ) {
						// This loop would break if all the strings indexed in a bucket was not a multiple of the
						// number of strings indexed by the buckets.
						// We need to return here or it will try to read the next record which may be the end of the file.
						return;
					}
					
					uint position = loadManager.CurrentRecordStream.ReadUInt32();
					ushort offset = loadManager.CurrentRecordStream.ReadUInt16();
					ushort unused = loadManager.CurrentRecordStream.ReadUInt16();
				}
			}
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			    saveManager.CurrentRecordStream.Write(BucketSize);

			    if( saveManager.TotalSharedStringCount > 0 ) {
					for( int i = 0; i < saveManager.ExtSstData.Count; i++ ) {
						WorkbookSaveManagerExcel2003.ExtSstItem item = saveManager.ExtSstData[i];
					    saveManager.CurrentRecordStream.Write((uint)item.AbsolutePosition);
					    saveManager.CurrentRecordStream.Write((ushort) item.OffsetInRecordBlock);
					    saveManager.CurrentRecordStream.Write((ushort) 0);  // unused word
					}
				}
			}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.EXTSST; }
		}

		#endregion
    }
}
