/*
 * Reads one level file: the constructor decodes the header and level properties up front, and
 * DeserializeElements later streams the elements of one type from the section the header points
 * to. Id offset, mirroring and line offset set through the setters are applied to each element as
 * it is read, so they must be set before enumerating; the segmented deserializer uses them to
 * place several segments in one level.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    public class LevelConfigByteDeserializer : ILevelConfigByteDeserializer
    {
        private readonly byte[] buffer;
        private readonly LevelConfigByteSerializationHeader header;
        private readonly int headerLength;

        private int _idOffset;
        private bool _isMirrored;
        private int _lineOffset;

        private readonly LevelConfigProperties levelConfigProperties = new LevelConfigProperties();

        public LevelConfigByteDeserializer(byte[] bytes)
        {
            buffer = bytes;
            using (var memStream = new MemoryStream(buffer))
            {
                header = new LevelConfigByteSerializationHeader();
                using (var reader = new BinaryReader(memStream))
                {
                    header.DeserializeBytes(reader);
                    levelConfigProperties.DeserializeLevelConfigPropertiesBytes(reader);
                    // Header entry offsets are relative to this point, the first byte after the
                    // header and properties.
                    headerLength = (int) memStream.Position;
                }
            }
        }

        public int CountElementsOfType<T>() where T : BaseIdConfig
        {
            var count = 0;
            // Types with no entry, including those dropped for having zero elements when written,
            // count as 0.
            var headerEntry = header.entries.Find(e => e.type == typeof(T));
            if (headerEntry != null)
            {
                count = headerEntry.count;
            }

            return count;
        }

        public bool HasReactiveBouncers()
        {
            return header.hasReactiveBouncers;
        }

        public bool HasHelicopters()
        {
            return header.hasHelicopters;
        }

        public IEnumerable<T> DeserializeElements<T>() where T : BaseIdConfig, new()
        {
            var headerEntry = header.entries.Find(e => e.type == typeof(T));
            if (headerEntry != null)
            {
                var count = headerEntry.count;
                // Example: an entry offset of 120 with a 40-byte header starts reading at buffer
                // byte 160.
                var offset = headerEntry.offset + headerLength;

                // One instance is reused: each iteration overwrites it, so a caller that keeps a
                // yielded element sees it change when enumeration continues.
                var element = new T();
                using (var offsetMemoryStream =
                    new MemoryStream(buffer, offset, buffer.Length - offset))
                {
                    using (var reader = new BinaryReader(offsetMemoryStream))
                    {
                        for (var i = 0; i < count; i++)
                        {
                            // Elements of one type lie back to back, so each read leaves the
                            // stream at the start of the next.
                            element.DeserializeBytes(reader);
                            // Order matters: ids shift first, then mirroring uses the element's
                            // unshifted row parity, then rows shift; only positive offsets are
                            // applied.
                            if (_idOffset > 0)
                            {
                                element.OffsetId(_idOffset);
                            }

                            if (_isMirrored)
                            {
                                element.Mirror();
                            }

                            if (_lineOffset > 0)
                            {
                                element.Offset(_lineOffset);
                            }

                            yield return element;
                        }
                    }
                }
            }
        }

        public void SetIdOffset(int idOffset)
        {
            _idOffset = idOffset;
        }

        public void EnableMirroring()
        {
            _isMirrored = true;
        }

        public void SetLevelOffset(int lineOffset)
        {
            _lineOffset = lineOffset;
        }

        public LevelConfigProperties GetLevelConfigProperties()
        {
            return levelConfigProperties;
        }

        public bool IsSegmentedLevel()
        {
            return false;
        }
    }
}
