using CALRIBEX.TELRARA.Processing.Document;
using System;
using System.IO;
using System.Linq;

namespace CALRIBEX.TELRARA.Model.Document
{
    public class ReceiverInformation
    {
        public String Name{
            get;
            set;
        }

        public String AddressLine1{
            get;
            set;
        }

        public String AddressLine2{
            get; set;
        }
    }

    public abstract class Letter :
        ILetter
    {
        public Letter()
        {
        }

        /// <summary>
        /// Subclasses read the receiver details that the setters below fill in.
        /// </summary>
        protected ReceiverInformation Receiver{get{return _receiver;}}

        private ReceiverInformation _receiver = new ReceiverInformation();
        protected abstract void Render(CALRIBEX.TELRARA.Processing.Document.Document document);

        /// <summary>
        /// A new document is created for each call, so saving twice renders twice.
        /// </summary>
        public void Save(System.IO.Stream stream)
        {
            CALRIBEX.TELRARA.Processing.Document.Document document = new CALRIBEX.TELRARA.Processing.Document.Document();
            this.Render(document);
            document.Render(stream);
        }

        /// <summary>
        /// Convenience wrapper that returns the rendered letter as bytes.
        /// </summary>
        public byte[] Save()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                this.Save(stream);
                return stream.ToArray();
            }
        }


        public void SetName(string name)
        {
            this.Receiver.Name = name;
        }

        public void SetAddressLine1(string value)
        {
            this.Receiver.AddressLine1 = value;
        }

        public void SetAddressLine2(string value)
        {
            this.Receiver.AddressLine2 = value;
        }
    }
}
