/*
 * Holds the DOCTYPE identifiers for one XML document type and loads its DTD text from a resource
 * embedded in the executing assembly. DTDDefinition reads that resource only on first access and
 * caches the text.
 */
using System;
using System.IO;
using System.Reflection;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities
{
    public class DTDValues
    {
        #region Declare Private Variables

        private string _dtdDefinition;

        #endregion

        #region Public Properties

        public string DocType { get; set; }
        public string PublicIdentifier { get; set; }
        public string SystemIdentifier { get; set; }
        public string DTDResource { get; set; }

        public string DTDDefinition
        {
            get
            {
                if (_dtdDefinition != null) return _dtdDefinition;

                try
                {
                    // get a stream for the document we want to load
                    Assembly asm = Assembly.GetExecutingAssembly();
                    using (var sr = new StreamReader(asm.GetManifestResourceStream(DTDResource)))
                    {
                        _dtdDefinition = sr.ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    // A failed load, such as an unknown resource name, caches an empty string.
                    // Later reads return it without retrying, so DTDResource must be set before
                    // the first read.
                    _dtdDefinition = "";
                }
                return _dtdDefinition;
            }
        }

        #endregion

    }
}
