// Stand-in for the Android host (not Android's code).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Views;
using Android.Widget;

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources: ids from its Resource class (nested Layout, Id, String, Drawable, Raw),
    /// files from Resources/ beside the program (layout/&lt;name&gt;.xml, values/*.xml, raw/&lt;name&gt;).
    /// </summary>
    internal sealed class ResourceTable
    {
        private static readonly ConcurrentDictionary<Assembly, ResourceTable> Tables = new ConcurrentDictionary<Assembly, ResourceTable>();
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private readonly Assembly _assembly;
        private readonly Lazy<Type> _resource;
        private readonly Lazy<Dictionary<string, string>> _strings;

        private ResourceTable(Assembly assembly)
        {
            _assembly = assembly;
            _resource = new Lazy<Type>(() => assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null));
            _strings = new Lazy<Dictionary<string, string>>(LoadStrings);
        }

        public static ResourceTable For(Assembly assembly) => Tables.GetOrAdd(assembly, a => new ResourceTable(a));

        private static string FilePath(params string[] parts) => Path.Combine(new[] { AppContext.BaseDirectory }.Concat(parts).ToArray());

        private Type Kind(string kind)
        {
            var resource = _resource.Value ?? throw new InvalidOperationException($"No Resource class in {_assembly.GetName().Name}");
            return resource.GetNestedType(kind, BindingFlags.Public | BindingFlags.IgnoreCase);
        }

        /// <summary>Resource.&lt;kind&gt;.&lt;name&gt;, or 0 when there is no such field.</summary>
        public int Id(string kind, string name)
        {
            var field = Kind(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>The name of the Resource.&lt;kind&gt; field holding id, or null.</summary>
        public string Name(string kind, int id)
        {
            return Kind(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }

        private string NameOrThrow(string kind, int id) =>
            Name(kind, id) ?? throw new InvalidOperationException($"No Resource.{kind} field has the value {id}");

        public string PackageName
        {
            get
            {
                var manifest = FilePath("Properties", "AndroidManifest.xml");
                var package = File.Exists(manifest) ? (string)XDocument.Load(manifest).Root.Attribute("package") : null;
                return package ?? Kind("Id").DeclaringType.Namespace.ToLowerInvariant();
            }
        }

        public string GetString(int id) => String(NameOrThrow("String", id));

        private string String(string name) =>
            _strings.Value.TryGetValue(name, out var value) ? value : throw new InvalidOperationException($"No string '{name}' in Resources/values");

        private static Dictionary<string, string> LoadStrings()
        {
            var strings = new Dictionary<string, string>();
            var folder = FilePath("Resources", "values");
            if (!Directory.Exists(folder))
                return strings;
            foreach (var file in Directory.GetFiles(folder, "*.xml"))
                foreach (var element in XDocument.Load(file).Root.Elements("string"))
                    strings[(string)element.Attribute("name")] = element.Value;
            return strings;
        }

        public Stream OpenRaw(int id)
        {
            return File.OpenRead(FilePath("Resources", "raw", NameOrThrow("Raw", id)));
        }

        /// <summary>
        /// Loads Resources/layout/&lt;name&gt;.xml and makes one view per element with an android:id,
        /// in document order: a Button, an ImageView, or else a TextView.
        /// </summary>
        public List<View> Inflate(int layoutId)
        {
            var name = NameOrThrow("Layout", layoutId);
            var views = new List<View>();
            foreach (var element in XDocument.Load(FilePath("Resources", "layout", name + ".xml")).Root.DescendantsAndSelf())
            {
                var idRef = (string)element.Attribute(AndroidNs + "id");
                if (idRef == null)
                    continue;
                View view;
                switch (element.Name.LocalName)
                {
                    case "Button": view = new Button(); break;
                    case "ImageView": view = new ImageView(); break;
                    default: view = new TextView(); break;
                }
                view.Id = Reference("Id", idRef);
                var text = (string)element.Attribute(AndroidNs + "text");
                if (view is TextView textView && text != null)
                    textView.Text = text.StartsWith("@string/") ? String(text.Substring(8)) : text;
                var src = (string)element.Attribute(AndroidNs + "src");
                if (view is ImageView imageView && src != null)
                    imageView.SetImageResource(Reference("Drawable", src));
                views.Add(view);
            }
            return views;
        }

        /// <summary>"@+id/x", "@id/x" or "@drawable/x" to the id in Resource; a missing name is an error.</summary>
        private int Reference(string kind, string reference)
        {
            var name = reference.Substring(reference.IndexOf('/') + 1);
            var id = Id(kind, name);
            return id != 0 ? id : throw new InvalidOperationException($"'{reference}' is not in Resource.{kind}");
        }
    }
}
