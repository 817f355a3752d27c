/*
 * Holds a parsed XML tree and fills it from a resource path, a string or byte data. Text input
 * goes through XmlParser, and binary input through XmlBinaryParser after optional LZF
 * decompression. With m_bAsyncParse, which is true and never changed here, parsing runs on a
 * thread-pool worker that signals m_DoneEvent once m_Root is set. GetElementsByTagName and
 * DocumentElement wait on that event, so a load has to be started before either is used. The
 * optional callback runs on the worker thread once parsing is finished.
 */
using UnityEngine;

using System.IO;

using System.Threading;
using System;
using System.Text;

namespace Dralavia.Xml
{
    public
    class XmlDocument
    {
        /// <summary>
        /// Root element of the parsed tree. The worker thread writes it, and readers only use it
        /// after m_DoneEvent is set.
        /// </summary>
        private XmlElement m_Root;

        /// <summary>
        /// Input waiting to be parsed; the string paths and the binary worker set it to null after
        /// parsing.
        /// </summary>
        private string m_StringBuffer;
        private byte[] m_ByteBuffer;

        private ManualResetEvent m_DoneEvent; // Used for XML loading

        private bool m_bCompressed;
		/// <summary>
		/// Called with this document once parsing ends. With async parsing it runs on a thread-pool
		/// thread, not on Unity's main thread.
		/// </summary>
		private Action<XmlDocument> m_OnParsed;
		private bool m_bAsyncParse = true;

        public XmlDocument()
        {
        }

        public XmlDocument( Action<XmlDocument> _OnParsed )
		{
			m_OnParsed = _OnParsed;
		}

        public XmlDocument(string _Path, Action<XmlDocument> _OnParsed)
        {
            m_OnParsed = _OnParsed;
            Load(_Path);
        }

        public XmlDocument(string _Path)
        {
            Load(_Path);
        }

        public void LoadBinary(byte[] data,bool compressed)
        {
            m_bCompressed = compressed;
            // With async parsing on, decompression is left to BinaryWorker so it runs off the
            // calling thread; m_bCompressed tells the worker to do it.
            if (compressed && m_bAsyncParse == false)
            {
                // Compressed layout: the first 4 bytes hold the uncompressed length as an Int32 in
                // machine byte order, and the LZF payload starts at offset 4.
                Int32 uncompressedLen = BitConverter.ToInt32(data, 0);
                byte[] pUncompressed = new byte[uncompressedLen];

                Lzf.LZF pLZF = new Lzf.LZF();
                pLZF.Decompress(data, data.Length, 4, pUncompressed, pUncompressed.Length);
                data = pUncompressed;
            }

            LoadXmlBinary(data);
        }

        public void Load(string _Path, bool binary, bool compressed)
        {
            // The file is loaded from Resources as a TextAsset. The binary path takes its bytes,
            // and the text path takes its text after trimming.
            TextAsset textAsset = CDralaviaFileLoader.Instance.LoadFile<TextAsset>(CDralaviaFileLoader.LoadMode.Resources, _Path, typeof(TextAsset));
            if (binary)
            {      
                LoadBinary(textAsset.bytes, compressed);
            }
            else
            {
                m_StringBuffer = CDralaviaFileLoader.TrimXMLText(textAsset.text);
                LoadXml();
            }
        }

        public void Load(string _Path)
        {
            Load(_Path, false, false);
        }

        public void LoadXml()
        {
            // The worker reads m_StringBuffer, which Load has already filled with the trimmed
            // text.
            if (m_bAsyncParse)
            {
                m_DoneEvent = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(new WaitCallback(Worker), m_DoneEvent);
            }
            else
            {
                m_Root = XmlParser.ParseDocument(ref m_StringBuffer) as XmlElement;
                m_StringBuffer = null;
            }
        }

        public void LoadXmlBinary(byte[] _BinaryData)
        {
            if (m_bAsyncParse)
            {
                // The bytes are stored in the field before queuing, because BinaryWorker reads
                // them from the field and gets only the event as its argument.
                m_ByteBuffer = _BinaryData;
                m_DoneEvent = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(new WaitCallback(BinaryWorker), m_DoneEvent);
            }
            else
            {
                m_Root = XmlBinaryParser.ParseDocument(_BinaryData) as XmlElement;
            }
        }

        public void BinaryWorker(System.Object _Obj)
        {
            ManualResetEvent l_Event = (ManualResetEvent)_Obj;

            if (m_bCompressed)
            {
                // decompress 
                Int32 uncompressedLen = BitConverter.ToInt32(m_ByteBuffer, 0);
                byte[] pUncompressed = new byte[uncompressedLen];

                Lzf.LZF pLZF = new Lzf.LZF();
                pLZF.Decompress(m_ByteBuffer, m_ByteBuffer.Length, 4, pUncompressed, pUncompressed.Length);
                m_ByteBuffer = pUncompressed;
            }

            m_Root = XmlBinaryParser.ParseDocument(m_ByteBuffer) as XmlElement;
            m_ByteBuffer = null;

            // The event is set before the callback runs, so threads waiting on it are released
            // whatever the callback does.
            l_Event.Set();

            if (m_OnParsed != null)
                m_OnParsed(this);
        }

        // Called from the parsing thread
        public void Worker(System.Object _Obj)
        {
            ManualResetEvent l_Event = (ManualResetEvent)_Obj;

            m_Root = XmlParser.ParseDocument(ref m_StringBuffer) as XmlElement;
            m_StringBuffer = null; // kill the buffer

            l_Event.Set();

            if (m_OnParsed != null)
                m_OnParsed(this);
        }

        /// <summary>
        /// Parses XML passed in directly as a string, replacing m_Root once done.
        /// </summary>
        public void LoadXml(string _XmlString)
        {
            if (m_bAsyncParse)
            {
                m_DoneEvent = new ManualResetEvent(false);
                m_StringBuffer = _XmlString;
                ThreadPool.QueueUserWorkItem(new WaitCallback(Worker), m_DoneEvent);
            }
            else
            {
                m_StringBuffer = _XmlString;
                m_Root = XmlParser.ParseDocument(ref m_StringBuffer) as XmlElement;
                m_StringBuffer = null;
            }
        }
        #region XML INTERFACE

        public XmlNodeList GetElementsByTagName(string _Name)
        {
            // Waits until the worker has set m_Root. With synchronous parsing, m_Root is set
            // before this is reached.
            if (m_bAsyncParse)
            {
                // Blocks until wait
                m_DoneEvent.WaitOne();
            }

            if (m_Root != null)
                return m_Root.GetElementsByTagName(_Name);

            // Should not happen
            return new XmlNodeList();
        }
		
        /// <summary>
        /// Root element, available after async parsing finishes. It is null if the input held no
        /// element.
        /// </summary>
        public XmlElement DocumentElement
        {
            get
            {
                if (m_bAsyncParse)
                {
                    // Blocks until done...
                    m_DoneEvent.WaitOne();
                }
                return m_Root;
            }
        }

        /// <summary>
        /// Writes a UTF-8 declaration line followed by the tree's XML text; m_Root must be set.
        /// </summary>
        public void Save(string _Path)
        {
            string xmlHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n";

            System.IO.File.WriteAllText(_Path, xmlHeader + m_Root.ToXmlString(), Encoding.UTF8);
        }
    
        /// <summary>
        /// The new element has a null parent and empty text, and it is not added to this document's
        /// tree here.
        /// </summary>
        public XmlElement CreateElement(string _ElemName)
        {
            XmlElement New = new XmlElement(null);
            New.Name = _ElemName;
            New.Text = string.Empty;

            return New;
        }

        /// <summary>
        /// As with CreateElement, the attribute has a null parent and empty text and is not
        /// attached here.
        /// </summary>
        public XmlAttribute CreateAttribute(string _AttrName)
        {
            XmlAttribute New = new XmlAttribute(null);
            New.Name = _AttrName;
            New.Text = string.Empty;

            return New;
        }

        #endregion
    }
}
