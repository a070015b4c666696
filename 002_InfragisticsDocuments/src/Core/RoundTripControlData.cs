/*
 * Captures a package part's raw XML along with the binary parts it points to internally, and
 * writes them back unchanged on save. Load copies the active part's bytes and, for each internal
 * relationship whose data the manager returns as BinaryData, records the target's content type,
 * path, relationship id and relationship type. Save recreates each recorded part, either directly
 * by content type and path or through a RoundTripDataPartManager. Only after that per-part work
 * does it write the stored XML bytes to the given stream. RoundTripDataPartManager serves a fixed
 * name, content type and relationship type, and moves its part's content as raw bytes.
 */
using System;
using System.IO;
using System.Net.Mime;
using System.Windows;
using System.Xml.Schema;
using System.Xml.XPath;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.GraphicsEngine;
using Infragistics.Documents.OfficeOpenXml.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Core
{
    internal class RoundTripControlData
    {
        /// <summary>
        /// Private, so instances are built only by Load.
        /// </summary>
        private RoundTripControlData() { }

        /// <summary>
        /// Bytes copied from the part's stream in Load and written back as-is at the end of Save.
        /// </summary>
        private byte[] _xmlData;
        public string ContentType;

        public bool HasBeenConsumed;
        public string PartPath;

        /// <summary>
        /// One entry per internal relationship whose target came back as BinaryData; Save restores
        /// only these.
        /// </summary>
        private readonly System.Collections.Generic.List<RoundTripPartData> _relationships = new System.Collections.Generic.List<RoundTripPartData>();

        public static RoundTripControlData Load(OfficeDocumentManager manager, Stream contentTypeStream, string contentType)
        {
            var result = new RoundTripControlData
                             {
                                 ContentType = contentType,
                                 PartPath = manager.ActivePart.Uri.ToString(),
                                 _xmlData = contentTypeStream.StreamToArray()
                             };

            foreach (var rel in manager.ActivePart.GetRelationships())
            {
                // External targets have no part inside the package to copy, so they are skipped.
                if (rel.TargetMode != RelationshipTargetMode.Internal)
                {
                    continue;
                }

                var data = manager.GetPartData(rel) as BinaryData;
                // Targets that the manager returned as any other object type are not recorded.
                if (data != null)
                {
                    // The target path is resolved from the relationship, and the content type is
                    // read from the part at that path.
                    var uri = rel.GetTargetPartPath();
                    var targetPart = manager.GetPart(uri);
                    result._relationships.Add(new RoundTripPartData
                                           {
                                               ContentType = targetPart.ContentType,
                                               RelationshipId = rel.Id,
                                               Data = data,
                                               RelationshipType = rel.RelationshipType,
                                               PartPath = uri.ToString()
                                           });
                }
            }

            return result;
        }

        public WorkItem Save(OfficeDocumentManager manager, Stream contentTypeStream, bool useRoundTripPartManager = false)
        {
            return Async.ForEach(this._relationships, partData =>
                                       {
                                           // In this branch the recorded relationship type is
                                           // first mapped for the document's conformance class,
                                           // and the recorded value is used when no mapping
                                           // exists.
                                           if (useRoundTripPartManager)
                                           {
                                               var relationshipType = manager.GetTargetRelationshipType(manager.Conformance, partData.RelationshipType) ?? partData.RelationshipType;
                                               var partManager = new RoundTripDataPartManager(partData.ContentType, partData.PartPath, relationshipType, manager);
                                               return manager.CreatePart(partManager, partData.Data, partData.RelationshipId);
                                           }
                                           else
                                           {
                                               return manager.CreatePart(partData.ContentType, partData.PartPath, partData.Data, partData.RelationshipId)
                                                          .Then(t =>
                                                                    {
                                                                    });
                                           }
                                       }
                ).Then(() =>
                           {
                               // Queued as a continuation of the per-part work, so the XML is
                               // written after its related parts are created.
                               contentTypeStream.Write(_xmlData, 0, _xmlData.Length);
                           });
        }

        class RoundTripPartData
        {
            public string ContentType;
            public BinaryData Data;
            public string PartPath;
            public string RelationshipId;
            public string RelationshipType;
        }
    }

  /// <summary>
  /// Part manager for a round-tripped part: its name, content type and relationship type are fixed
  /// at construction.
  /// </summary>
  internal class RoundTripDataPartManager : PartManagerBase
	{
		private readonly string _contentType;
		private readonly string _partName;
		private readonly string _relationType;
		OfficeDocumentManager _documentManager;

		internal RoundTripDataPartManager(string contentType, string partName, string relationType, OfficeDocumentManager documentManager)
		{
			this._contentType = contentType;
			this._partName = partName;
			this._relationType = relationType;
			this._documentManager = documentManager;
		}

		public override WorkItem<object> Load()
		{
			// Reads the whole part stream into a BinaryData without parsing it.
			return WorkItem.FromResult<object>(new BinaryData(this.PartStream.StreamToArray()));
		}

		public override WorkItem Save(object context)
		{
			var data = context as BinaryData;
			// A context that is not BinaryData writes nothing to the part stream.
			if (data == null)
			{
				return null;
			}

			// The buffer is written whole, from offset zero to its full length.
			this.PartStream.Write(data.Buffer, 0, data.Buffer.Length);

			return null;
		}

		public override string GetPartName(OfficeApplication application)
		{
			return _partName;
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			// An unmapped type is kept as recorded on load (see Save): a relationship needs a type.
			return _documentManager.GetTargetRelationshipType(conformance, this._relationType) ?? this._relationType;
		}

        public override string ContentType
		{
			get { return _contentType; }
		}

        public override bool IsNumbered
        {
            get { return false; }
        }
	}
}
