// Stand-in for DevExpress.ExpressApp.Utils (XAF helpers: BoolList, CaptionHelper, ImageLoader, Guard): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Utils
{
    /// <summary>A list of named yes/no votes; the result is true when every vote is true.</summary>
    public class BoolList
    {
        private readonly Dictionary<string, bool> items = new Dictionary<string, bool>();
        private readonly bool emptyValue;

        public BoolList() : this(true) { }

        public BoolList(bool emptyValue)
        {
            this.emptyValue = emptyValue;
        }

        public event EventHandler<EventArgs> ResultValueChanged;
        public event EventHandler<EventArgs> Changed;

        public bool this[string key]
        {
            get { bool v; return items.TryGetValue(key, out v) ? v : emptyValue; }
            set { SetItemValue(key, value); }
        }

        public bool ResultValue
        {
            get { return items.Count == 0 ? emptyValue : items.Values.All(x => x); }
        }

        public int Count { get { return items.Count; } }

        public IEnumerable<string> GetKeys() { return items.Keys.ToList(); }

        public bool Contains(string key) { return items.ContainsKey(key); }

        public void SetItemValue(string key, bool value)
        {
            bool old = ResultValue;
            items[key] = value;
            OnChanged(old);
        }

        public void RemoveItem(string key)
        {
            bool old = ResultValue;
            if (items.Remove(key)) OnChanged(old);
        }

        public void Clear()
        {
            bool old = ResultValue;
            items.Clear();
            OnChanged(old);
        }

        private void OnChanged(bool oldResult)
        {
            Changed?.Invoke(this, EventArgs.Empty);
            if (oldResult != ResultValue) ResultValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public static implicit operator bool(BoolList list)
        {
            return list != null && list.ResultValue;
        }

        public override string ToString()
        {
            return ResultValue.ToString();
        }
    }

    /// <summary>Texts of the user interface: localized strings from the application model, class and member captions.</summary>
    public static class CaptionHelper
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static IModelApplication ApplicationModel { get; private set; }

        public static void Setup(IModelApplication model)
        {
            ApplicationModel = model;
        }

        /// <summary>Registers a localized text directly (used when no model node carries it).</summary>
        public static void SetLocalizedText(string groupPath, string itemName, string text)
        {
            texts[NormalizePath(groupPath) + "|" + itemName] = text;
        }

        private static string NormalizePath(string groupPath)
        {
            return (groupPath ?? string.Empty).Replace('/', '\\').Trim('\\');
        }

        public static string GetLocalizedText(string groupPath, string itemName)
        {
            string text = FindLocalizedText(groupPath, itemName);
            return text ?? itemName;
        }

        public static string GetLocalizedText(string groupPath, string itemName, params object[] args)
        {
            string text = GetLocalizedText(groupPath, itemName);
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }

        private static string FindLocalizedText(string groupPath, string itemName)
        {
            string path = NormalizePath(groupPath);
            string text;
            if (texts.TryGetValue(path + "|" + itemName, out text)) return text;
            if (ApplicationModel == null) return null;
            IModelNode node = ApplicationModel.Localization;
            foreach (string part in path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node?.GetNode(part);
            }
            IModelNode item = node?.GetNode(itemName);
            if (item is IModelLocalizationItem localizationItem) return localizationItem.Value;
            return item?.GetValue<string>("Value");
        }

        public static string GetClassCaption(string classFullName)
        {
            if (string.IsNullOrEmpty(classFullName)) return string.Empty;
            IModelClass modelClass = ApplicationModel?.BOModel?[classFullName];
            if (modelClass != null && !string.IsNullOrEmpty(modelClass.Caption)) return modelClass.Caption;
            ITypeInfo typeInfo = XafTypesInfo.Instance.FindTypeInfo(classFullName);
            if (typeInfo != null) return GetTypeCaption(typeInfo.Type);
            int dot = classFullName.LastIndexOf('.');
            return SplitName(dot >= 0 ? classFullName.Substring(dot + 1) : classFullName);
        }

        internal static string GetTypeCaption(Type type)
        {
            if (type == null) return string.Empty;
            var xafName = type.GetCustomAttributes(typeof(XafDisplayNameAttribute), true).OfType<XafDisplayNameAttribute>().FirstOrDefault();
            if (xafName != null) return xafName.DisplayName;
            var displayName = type.GetCustomAttributes(typeof(DisplayNameAttribute), true).OfType<DisplayNameAttribute>().FirstOrDefault();
            if (displayName != null) return displayName.DisplayName;
            return SplitName(type.Name);
        }

        public static string GetMemberCaption(IMemberInfo memberInfo)
        {
            if (memberInfo == null) return string.Empty;
            var xafName = memberInfo.FindAttribute<XafDisplayNameAttribute>();
            if (xafName != null) return xafName.DisplayName;
            var displayName = memberInfo.FindAttribute<DisplayNameAttribute>();
            if (displayName != null) return displayName.DisplayName;
            return SplitName(memberInfo.Name);
        }

        public static string GetMemberCaption(ITypeInfo typeInfo, string memberName)
        {
            IMemberInfo member = typeInfo?.FindMember(memberName);
            return member != null ? GetMemberCaption(member) : SplitName(memberName);
        }

        public static string GetMemberCaption(Type type, string memberName)
        {
            return GetMemberCaption(XafTypesInfo.Instance.FindTypeInfo(type), memberName);
        }

        public static string GetDisplayText(object value)
        {
            if (value == null) return string.Empty;
            if (value is Enum)
            {
                FieldInfo field = value.GetType().GetField(value.ToString());
                if (field != null)
                {
                    var xafName = field.GetCustomAttributes(typeof(XafDisplayNameAttribute), false).OfType<XafDisplayNameAttribute>().FirstOrDefault();
                    if (xafName != null) return xafName.DisplayName;
                    var displayName = field.GetCustomAttributes(typeof(DisplayNameAttribute), false).OfType<DisplayNameAttribute>().FirstOrDefault();
                    if (displayName != null) return displayName.DisplayName;
                }
                return value.ToString();
            }
            ITypeInfo typeInfo = XafTypesInfo.Instance.FindTypeInfo(value.GetType());
            if (typeInfo?.DefaultMember != null)
            {
                object defaultValue = typeInfo.DefaultMember.GetValue(value);
                return defaultValue == null ? string.Empty : defaultValue.ToString();
            }
            return value.ToString();
        }

        /// <summary>"TranslationJob" becomes "Translation Job".</summary>
        internal static string SplitName(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;
            var sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c) && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]) && char.IsUpper(name[i - 1]))))
                {
                    sb.Append(' ');
                }
                sb.Append(c == '_' ? ' ' : c);
            }
            return sb.ToString();
        }
    }

    /// <summary>An image found by name, with its name.</summary>
    public class ImageInfo
    {
        public static readonly ImageInfo Empty = new ImageInfo(string.Empty, null);

        public ImageInfo(string imageName, Image image)
        {
            ImageName = imageName;
            Image = image;
        }

        public string ImageName { get; private set; }
        public Image Image { get; private set; }
        public bool IsEmpty { get { return Image == null; } }
    }

    /// <summary>Finds images by name in the "Images" folder beside the program (name.png, name_32x32.png, name_12x12.png).</summary>
    public class ImageLoader
    {
        private static ImageLoader instance;
        private readonly Dictionary<string, ImageInfo> cache = new Dictionary<string, ImageInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> folders = new List<string>();

        public static ImageLoader Instance
        {
            get { return instance ?? (instance = new ImageLoader()); }
        }

        public ImageLoader()
        {
            folders.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images"));
        }

        public void AddFolder(string folder)
        {
            if (!folders.Contains(folder)) folders.Add(folder);
        }

        public ImageInfo GetImageInfo(string imageName)
        {
            return Load(imageName, "");
        }

        public ImageInfo GetLargeImageInfo(string imageName)
        {
            return Load(imageName, "_32x32");
        }

        public ImageInfo GetSmallImageInfo(string imageName)
        {
            return Load(imageName, "_12x12");
        }

        /// <summary>
        /// This stub reads images only as PNG files from folders on disk, trying the sized name
        /// first and then the plain name. XAF's ImageLoader also finds images embedded in
        /// assemblies.
        /// </summary>
        private ImageInfo Load(string imageName, string suffix)
        {
            if (string.IsNullOrEmpty(imageName)) return ImageInfo.Empty;
            string key = imageName + suffix;
            ImageInfo info;
            if (cache.TryGetValue(key, out info)) return info;
            Image image = null;
            foreach (string folder in folders)
            {
                foreach (string candidate in new[] { key, imageName })
                {
                    string file = Path.Combine(folder, candidate + ".png");
                    if (File.Exists(file))
                    {
                        try
                        {
                            using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                            {
                                image = new Bitmap(stream);
                            }
                        }
                        catch (Exception)
                        {
                            image = null;
                        }
                        break;
                    }
                }
                if (image != null) break;
            }
            info = new ImageInfo(imageName, image);
            cache[key] = info;
            return info;
        }
    }

    public static class Guard
    {
        public static void ArgumentNotNull(object value, string argumentName)
        {
            if (value == null) throw new ArgumentNullException(argumentName);
        }

        public static void ArgumentNotNullOrEmpty(string value, string argumentName)
        {
            if (string.IsNullOrEmpty(value)) throw new ArgumentException("The argument must not be null or empty.", argumentName);
        }
    }

    public static class ReflectionHelper
    {
        /// <summary>Finds a type by its full or assembly-qualified name in the loaded assemblies.</summary>
        public static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            Type type = Type.GetType(typeName, false);
            if (type != null) return type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    type = assembly.GetType(typeName, false);
                }
                catch (Exception)
                {
                    type = null;
                }
                if (type != null) return type;
            }
            return null;
        }
    }

    /// <summary>Stores a Type as its full name and finds it again by name.</summary>
    public class TypeToStringConverter
    {
        public Type StorageType { get { return typeof(string); } }

        public object ConvertToStorageType(object value)
        {
            return (value as Type)?.FullName;
        }

        public object ConvertFromStorageType(object value)
        {
            return ReflectionHelper.FindType(value as string);
        }
    }
}
