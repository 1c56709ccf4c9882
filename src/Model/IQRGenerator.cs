/*
 * A generator pushes code strings to an IQRWriter, which takes them one Write call at a time.
 */
using CALRIBEX.TELRARA.Model.Document;
namespace CALRIBEX.TELRARA.Model
{
    public interface IQRGenerator
    {
        void Generate(IQRWriter writer);
    }
    
    public interface IQRWriter
    {
        void Write(string code);
    }
}
