/*
 * Exercises the serialization library with in-memory round trips. TestNode, TestLeaf and TestTag
 * each implement one of the library's serialization interfaces, and each reads its fields back in
 * the order it wrote them. The first test writes a document header and then a serialized object
 * graph into one stream, reopens a copy of the bytes and checks the header, the graph and that a
 * shared leaf comes back as one instance. The other tests cover non-ASCII header values, binding a
 * type name that does not load, reuse of blocks freed by removing a folder, and a truncated image
 * read.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using IxdaLio.Serialization;
using Xunit;

namespace ScientificComputing.Tests.Base
{
    // A structured object (own folder) holding children, a shared reference object and an inline object.
    public class TestNode : IStructuredSerialization
    {
        /// <summary>
        /// A new Guid per instance, overwritten by Deserialize, so a loaded node reports the same
        /// ObjectId as the node that was saved.
        /// </summary>
        Guid id = Guid.NewGuid();
        public string Name;
        public TestNode[] Children = new TestNode[0];
        public TestLeaf Shared;
        public TestTag Tag;

        public TestNode() { }
        TestNode(StructuredDeserializationArchive archive) { }

        /// <summary>
        /// The child count goes before the children so that Deserialize can size the Children array
        /// before reading them.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.Write(id);
            archive.Write(Name);
            archive.Write(Children.Length);
            foreach (TestNode child in Children) archive.WriteObject(child);
            archive.WriteObject(Shared);
            archive.WriteObject(Tag);
        }

        /// <summary>
        /// Reads must follow the exact write order of Serialize: id, name, count, children, Shared,
        /// Tag. The parts argument is not used here.
        /// </summary>
        public void Deserialize(StructuredDeserializationArchive archive, int parts)
        {
            id = archive.ReadGuid();
            Name = archive.ReadString();
            Children = new TestNode[archive.ReadInt32()];
            for (int i = 0; i < Children.Length; i++) Children[i] = (TestNode)archive.ReadObject();
            Shared = (TestLeaf)archive.ReadObject();
            Tag = (TestTag)archive.ReadObject();
        }

        public bool Deserializing { get; set; }
        public Guid ObjectId { get { return id; } }
        /// <summary>
        /// Parts and PartsToLoad are both fixed at 1.
        /// </summary>
        public int Parts { get { return 1; } }
        public int PartsToLoad { get { return 1; } }
    }

    public class TestLeaf : IReferenceSerialization
    {
        Guid id = Guid.NewGuid();
        public double Value;
        public TestLeaf() { }
        TestLeaf(StructuredDeserializationArchive archive) { }
        /// <summary>
        /// Writes the id and then the value, matching the read order in Deserialize.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive) { archive.Write(id); archive.Write(Value); }
        public void Deserialize(StructuredDeserializationArchive archive) { id = archive.ReadGuid(); Value = archive.ReadDouble(); }
        public bool Deserializing { get; set; }
        public Guid ObjectId { get { return id; } }
    }

    public class TestTag : IInlineSerialization
    {
        public string Text;
        public TestTag() { }
        TestTag(StructuredDeserializationArchive archive) { }
        /// <summary>
        /// Text is written with WriteHashedString and read back with ReadHashedString.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive) { archive.WriteHashedString(Text); }
        public void Deserialize(StructuredDeserializationArchive archive) { Text = archive.ReadHashedString(); }
        public bool Deserializing { get; set; }
    }

    public class SerializationJobTests
    {
        [Fact]
        public void DocumentStorageRoundTripsObjectGraphAndHeader()
        {
            // Both children below point to this one leaf, so the final Assert.Same can check that
            // the shared reference is restored as a single object.
            TestLeaf leaf = new TestLeaf { Value = 2.5 };
            TestNode root = new TestNode { Name = "root", Tag = new TestTag { Text = "inline" } };
            root.Children = new[] { new TestNode { Name = "a", Shared = leaf }, new TestNode { Name = "b", Shared = leaf } };

            MemoryStream stream = new MemoryStream();
            StringDictionary properties = new StringDictionary();
            properties.Add("Author", "Tester");
            DocumentStream documentStream = new DocumentStream();
            // The header is written into the same stream before the storage is created on it, and
            // the reading side opens the header first as well.
            documentStream.OpenDocumentForWriting(stream, "Test.Document", DocumentDataSchema.StructuredStorage,
                DottedVersion.BuildVersion(1, 0, 0, 0), properties);
            DocumentStorage documentStorage = new DocumentStorage();
            documentStorage.CreateStorage(stream, 256, 128);
            SerializationStorage storage = new SerializationStorage(documentStorage);
            DocumentFile file = storage.RootFolder.CreateFile("DocumentInfo");
            storage.SaveObject(file.Stream, root);
            file.Close();
            storage.RootFolder.Close();
            documentStorage.Close();

            // Copies the written bytes into a fresh stream, so reading starts at position 0 and no
            // state from the writing objects carries over.
            stream = new MemoryStream(stream.ToArray());
            documentStream = new DocumentStream();
            documentStream.OpenDocumentForReading(stream);
            Assert.Equal("Test.Document", documentStream.Header.FileType);
            Assert.Equal("Tester", documentStream.Header.GlobalProperties["Author"]);
            documentStorage = new DocumentStorage();
            documentStorage.OpenStorage(stream);
            storage = new SerializationStorage(documentStorage);
            file = storage.RootFolder.OpenFile("DocumentInfo");
            TestNode loaded = (TestNode)storage.LoadObject(file.Stream);
            file.Close();

            Assert.Equal(root.ObjectId, loaded.ObjectId);
            Assert.Equal("inline", loaded.Tag.Text);
            Assert.Equal(new[] { "a", "b" }, new[] { loaded.Children[0].Name, loaded.Children[1].Name });
            Assert.Equal(2.5, loaded.Children[0].Shared.Value);
            // Same, not Equal: both loaded children must hold the identical TestLeaf instance.
            Assert.Same(loaded.Children[0].Shared, loaded.Children[1].Shared);
        }

        [Fact]
        public void HeaderKeepsNonAsciiPropertyValues()
        {
            MemoryStream stream = new MemoryStream();
            StringDictionary properties = new StringDictionary();
            // The value holds characters outside ASCII, and the euro sign is outside Latin-1 too,
            // so a header encoding limited to either range would not return it unchanged.
            properties.Add("Author", "M\u00fcller \u20ac");
            new DocumentStream().OpenDocumentForWriting(stream, "Test.Document", DocumentDataSchema.StructuredStorage,
                DottedVersion.BuildVersion(1, 0, 0, 0), properties);

            DocumentStream documentStream = new DocumentStream();
            documentStream.OpenDocumentForReading(new MemoryStream(stream.ToArray()));
            Assert.Equal("M\u00fcller \u20ac", documentStream.Header.GlobalProperties["Author"]);
        }

        [Fact]
        public void TypeThatNoLongerLoadsIsBoundToItsReplacement()
        {
            // No type with this name is declared in the test assembly, so the descriptor must
            // resolve to the placeholder type asserted below.
            TypeHashDescriptor descriptor = new TypeHashDescriptor(typeof(TestLeaf).Assembly.FullName, "ScientificComputing.Tests.Base.RemovedType");
            Assert.Equal("IxdaLio.DrariRix.BrokenElementPlaceholder", descriptor.Type.FullName);
        }

        [Fact]
        public void RemovingAFolderFreesTheBlocksOfEveryEntryInIt()
        {
            MemoryStream stream = new MemoryStream();
            DocumentStorage documentStorage = new DocumentStorage();
            documentStorage.CreateStorage(stream, 8, 128);
            DocumentFolder root = documentStorage.GetRootFolder();
            long length = 0;
            // Each round writes two 300-byte files in a folder, flushes, removes the folder and
            // flushes again. The stream length is recorded only after the first round, so later
            // rounds must reuse the freed blocks for the stream to stay the same length.
            for (int round = 0; round < 3; round++)
            {
                DocumentFolder folder = root.CreateFolder("Template");
                foreach (string name in new[] { "Info", "Clipping" })
                {
                    DocumentFile file = folder.CreateFile(name);
                    file.Stream.Write(new byte[300], 0, 300);
                    file.Close();
                }
                folder.Close();
                root.Flush();
                if (round == 0) length = stream.Length;
                root.RemoveFolder("Template");
                root.Flush();
            }
            Assert.Equal(length, stream.Length);
        }

        [Fact]
        public void TruncatedImageDataEndsTheReadInsteadOfLooping()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // A 64-bit value of 100 followed by only 3 bytes of data, so the stream ends before
            // the data it announces.
            writer.Write(100L);
            writer.Write(new byte[3]);
            stream.Position = 0;
            StructuredDeserializationArchive archive = new StructuredDeserializationArchive(stream, null);
            // The read runs on a task with a 5-second wait, so a read that never ends fails the
            // test instead of blocking the run. Record.Exception returns the thrown exception for
            // the type check.
            Task<Exception> read = Task.Run(() => Record.Exception(() => archive.ReadImage()));
            Assert.True(read.Wait(5000));
            Assert.IsType<EndOfStreamException>(read.Result);
        }
    }
}
