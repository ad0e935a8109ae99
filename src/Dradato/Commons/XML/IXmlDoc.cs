namespace Dradato.Commons.XML
{
    /// <summary>
    /// A document or a part of one that parses its nodes.
    /// </summary>
    public interface IXmlDoc
    {
        void parseNodes();
        void cleanUp();
    }

    /// <summary>
    /// A document that can be written back.
    /// </summary>
    public interface IXmlDocRW : IXmlDoc
    {
        void save(string filepath = null);
    }

    /// <summary>
    /// A part of a document that is loaded and saved as a file of its own.
    /// </summary>
    public interface IXmlDocSnippet : IXmlDocRW
    {
        void loadSnippet(string filepath = null);
        void saveSnippet(string filepath = null);
    }
}
