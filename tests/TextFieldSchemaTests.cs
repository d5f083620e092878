/*
 * Checks TextFieldSchema through a temporary file. Broken schemas are refused with a telling
 * message, XML comments are skipped, markers are checked as tables are created, and a saved schema
 * reads back with the same values. Each test gets its own file from GetTempFileName, and Dispose
 * deletes it.
 */
using System;
using System.IO;
using Xunit;

namespace Brilerex.Utilities.FileParser.Tests
{
    public class TextFieldSchemaTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file at once, so Dispose can delete it even when a test
        /// never writes to it.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Each row pairs a broken schema with part of its error message. The rows cover a table
        /// without a marker beside one with a marker, an unknown attribute on FILE, TABLE and
        /// FIELD, a fixed-width field with no length, and two tables sharing a marker.
        /// </summary>
        [Theory]
        [InlineData("<FILE><TABLE Name='A'><FIELD Name='X' /></TABLE><TABLE Name='B' Marker='b'><FIELD Name='Y' /></TABLE></FILE>",
            "must have markers set")]
        [InlineData("<FILE Separator=';' />", "'Separator' is not supported")]
        [InlineData("<FILE><TABLE Name='A' Key='k' /></FILE>", "'Key' is not supported")]
        [InlineData("<FILE><TABLE Name='A'><FIELD Name='X' Size='3' /></TABLE></FILE>", "'Size' is not supported")]
        [InlineData("<FILE FileFormat='FixedWidth'><TABLE Name='A'><FIELD Name='X' /></TABLE></FILE>", "'Length' attribute > 0")]
        [InlineData("<FILE><TABLE Name='A' Marker='m' /><TABLE Name='B' Marker='m' /></FILE>", "different marker")]
        public void BrokenSchemaIsRefused(string xml, string message)
        {
            File.WriteAllText(file, xml);

            // Record.Exception returns the thrown exception instead of failing. If nothing is
            // thrown it returns null, so the test fails at error.Message.
            Exception error = Record.Exception(() => new TextFieldSchema(file));

            Assert.Contains(message, error.Message);
        }

        [Fact]
        public void CommentsInTheSchemaAreSkipped()
        {
            File.WriteAllText(file, "<FILE><!-- orders --><TABLE Name='A'><!-- id --><FIELD Name='X' /></TABLE></FILE>");

            TableDescriptor table = Assert.Single(new TextFieldSchema(file).TableDescriptors);

            Assert.Equal("X", Assert.Single(table.TextFields).Name);
        }

        [Fact]
        public void OnlyOneTableMayGoWithoutAMarker()
        {
            TextFieldSchema schema = new TextFieldSchema();
            // A null marker counts as missing, as an empty one does. Once A has none, B with an
            // empty marker throws, and a marker already in use throws too.
            schema.CreateNewDescriptor("A", null);

            Assert.Throws<ApplicationException>(() => schema.CreateNewDescriptor("B", string.Empty));
            schema.CreateNewDescriptor("B", "b");
            Assert.Throws<ApplicationException>(() => schema.CreateNewDescriptor("C", "b"));
        }

        [Fact]
        public void SavedSchemaReadsBackTheSame()
        {
            TextFieldSchema schema = new TextFieldSchema();
            schema.FileFormat = FileFormat.FixedWidth;
            // The null marker comes back as an empty string after the save and read.
            TableDescriptor table = schema.CreateNewDescriptor("Orders", null);
            TextField date = new TextField("Date", TypeCode.DateTime);
            date.Length = 4;
            date.Format = "yyyy";
            date.Alignment = FieldAlignment.AlignLeft;
            table.TextFields.Add(date);
            schema.Save(file);

            TextFieldSchema read = new TextFieldSchema(file);

            Assert.Equal(FileFormat.FixedWidth, read.FileFormat);
            TableDescriptor readTable = Assert.Single(read.TableDescriptors);
            Assert.Equal(string.Empty, readTable.DataLineMarker);
            TextField readDate = Assert.Single(readTable.TextFields);
            Assert.Equal(TypeCode.DateTime, readDate.DataType);
            Assert.Equal(4, readDate.Length);
            Assert.Equal("yyyy", readDate.Format);
            Assert.Equal(FieldAlignment.AlignLeft, readDate.Alignment);
            // Quoted was never set, so it reads back as false.
            Assert.False(readDate.Quoted);
        }
    }
}
