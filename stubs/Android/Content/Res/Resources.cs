// Stand-in for the Android host (not Android's code).
using System.IO;

namespace Android.Content.Res
{
    public sealed class Resources
    {
        private readonly ResourceTable _table;

        internal Resources(ResourceTable table)
        {
            _table = table;
        }

        /// <summary>The id of Resource.&lt;DefType&gt;.name (e.g. "drawable"), or 0 when missing.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => _table.Id(defType, name);

        /// <summary>Opens Resources/raw/&lt;name&gt; (with or without an extension).</summary>
        public Stream OpenRawResource(int id) => _table.OpenRaw(id);
    }
}
