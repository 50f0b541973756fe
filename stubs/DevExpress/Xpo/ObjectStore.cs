// Stand-in for the storage behind DevExpress.Xpo SQL data stores: every persistent object is one row of serialized values in one table, written through the program's ADO.NET connection.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DevExpress.Xpo
{
    /// <summary>
    /// The process-wide copies of committed objects that the stand-in keeps per database. A real
    /// process reads its database anew; a test that restarts the program in the same process
    /// drops the copy so that the next data layer reads the database file again.
    /// </summary>
    public static class ObjectStoreCache
    {
        /// <summary>Drops the copy kept for the database the connection string points to (same server or file and database name).</summary>
        public static void Drop(string connectionString)
        {
            ObjectStore.Drop(connectionString);
        }
    }

    /// <summary>
    /// The committed objects of one database, shared by every data layer on that database in the
    /// process. They are kept in the table XpoObjects(TypeName, ObjectKey, Data), one row per
    /// object, Data being a JSON object of the persistent member values: simple values as they
    /// are (dates and decimal and floating-point numbers as round-trip text, byte[] as base64), references as
    /// {"$t": type, "$k": key}, the many-to-many link lists of both ends as lists of such
    /// references. One-to-many collections are not stored: they rebuild from the references. The
    /// table is read once, on first use; after that commits write through to it in one
    /// transaction and to the copy kept here, so a new session sees what others committed. A
    /// server database is shared with other program instances: there each session reads the
    /// table anew on its first load and on a record's reload, and integer keys come from the
    /// database's sequence XpoKeys.
    /// </summary>
    internal sealed class ObjectStore
    {
        const string TableName = "XpoObjects";
        static readonly Dictionary<string, ObjectStore> stores = new Dictionary<string, ObjectStore>();
        static readonly ConcurrentDictionary<string, Type> typesByName = new ConcurrentDictionary<string, Type>();
        static readonly string[] databaseKeywords = { "data source", "server", "host", "port", "database", "initial catalog" };

        /// <summary>Type name -> object key -> serialized values.</summary>
        readonly Dictionary<string, Dictionary<string, string>> rows = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>The last integer key given out per class that declares the key property.</summary>
        readonly Dictionary<string, int> lastKeys = new Dictionary<string, int>();
        readonly ConditionalWeakTable<Session, object> readFor = new ConditionalWeakTable<Session, object>();
        bool loaded;

        /// <summary>The store of the database the connection points to (same server or file and database name).</summary>
        public static ObjectStore For(IDbConnection connection)
        {
            string key = DatabaseKey(connection.ConnectionString);
            lock (stores)
            {
                ObjectStore store;
                if (!stores.TryGetValue(key, out store))
                {
                    store = new ObjectStore();
                    stores[key] = store;
                }
                return store;
            }
        }

        internal static void Drop(string connectionString)
        {
            lock (stores) stores.Remove(DatabaseKey(connectionString));
        }

        static string DatabaseKey(string connectionString)
        {
            try
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                string key = string.Join(";", databaseKeywords.Where(builder.ContainsKey).Select(k => k + "=" + builder[k]));
                if (key.Length > 0) return key;
            }
            catch (ArgumentException)
            {
            }
            return connectionString ?? string.Empty;
        }

        #region database
        /// <summary>Creates the table (and on a server database the key sequence) if it is missing and reads all rows, unless they are read already.</summary>
        void EnsureLoaded(ConnectionProviderSql provider)
        {
            if (loaded) return;
            provider.OpenConnection();
            Execute(provider, "CREATE TABLE IF NOT EXISTS " + TableName + " (TypeName VARCHAR(255) NOT NULL, ObjectKey VARCHAR(100) NOT NULL, Data TEXT, PRIMARY KEY (TypeName, ObjectKey))");
            if (provider is PostgreSqlConnectionProvider) Execute(provider, "CREATE SEQUENCE IF NOT EXISTS XpoKeys");
            rows.Clear();
            using (IDbCommand command = provider.Connection.CreateCommand())
            {
                command.CommandText = "SELECT TypeName, ObjectKey, Data FROM " + TableName;
                command.Transaction = provider.Transaction;
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        RowsOf(reader.GetString(0))[reader.GetString(1)] = reader.IsDBNull(2) ? "{}" : reader.GetString(2);
                    }
                }
            }
            loaded = true;
        }

        Dictionary<string, string> RowsOf(string typeName)
        {
            Dictionary<string, string> ofType;
            if (!rows.TryGetValue(typeName, out ofType))
            {
                ofType = new Dictionary<string, string>();
                rows[typeName] = ofType;
            }
            return ofType;
        }

        static int Execute(ConnectionProviderSql provider, string sql, params object[] values)
        {
            using (IDbCommand command = provider.Connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Transaction = provider.Transaction;
                for (int i = 0; i < values.Length; i++)
                {
                    IDbDataParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.DbType = DbType.String;
                    parameter.Value = values[i] ?? (object)DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                return command.ExecuteNonQuery();
            }
        }
        #endregion

        #region loading
        /// <summary>
        /// Puts the stored objects of the type (and its descendants) that the session doesn't hold
        /// yet into it: first all of them with their keys, then their values, so references among
        /// them resolve. Referenced objects of other types are loaded on the way.
        /// </summary>
        public void LoadObjects(ConnectionProviderSql provider, Session session, Type type)
        {
            List<Tuple<Type, string, string>> found = new List<Tuple<Type, string, string>>();
            lock (this)
            {
                object read;
                if (provider is PostgreSqlConnectionProvider && !readFor.TryGetValue(session, out read))
                {
                    readFor.Add(session, this);
                    loaded = false;
                }
                EnsureLoaded(provider);
                foreach (KeyValuePair<string, Dictionary<string, string>> ofType in rows)
                {
                    Type storedType = FindType(ofType.Key);
                    if (storedType == null || !type.IsAssignableFrom(storedType) || !XPClassInfo.Get(storedType).IsPersistent) continue;
                    foreach (KeyValuePair<string, string> row in ofType.Value) found.Add(Tuple.Create(storedType, row.Key, row.Value));
                }
            }
            List<Tuple<XPBaseObject, string>> made = new List<Tuple<XPBaseObject, string>>();
            foreach (Tuple<Type, string, string> row in found)
            {
                string id = StoredId(row.Item1.FullName, row.Item2);
                XPBaseObject theObject = session.FindStored(id);
                if (theObject != null)
                {
                    if (session.LoadsNewObjectsOnly) continue;
                    // Already in the session: taken again only when others stored other values and it has no changes of its own.
                    if (session.StoredDataOf(theObject) == row.Item3 || session.IsObjectToSave(theObject) || theObject.IsDeleted) continue;
                    Unlink(theObject);
                }
                else
                {
                    theObject = (XPBaseObject)Activator.CreateInstance(row.Item1, session);
                    XPMemberInfo key = theObject.ClassInfo.KeyProperty;
                    if (key != null) key.SetValue(theObject, ParseKey(row.Item2, key.MemberType));
                }
                session.SetStored(theObject, id, row.Item3);
                made.Add(Tuple.Create(theObject, row.Item3));
            }
            foreach (Tuple<XPBaseObject, string> item in made)
            {
                Fill(session, item.Item1, Parse(item.Item2));
                session.QueueLoaded(item.Item1);
            }
        }

        /// <summary>Fills an object the session holds with its stored values again when others stored other ones (Session.Reload).</summary>
        public void ReloadObject(ConnectionProviderSql provider, Session session, XPBaseObject theObject)
        {
            string id = session.StoredIdOf(theObject);
            if (id == null) return;
            string[] parts = SplitId(id);
            string data;
            lock (this)
            {
                // Other instances on a server database may have saved it since the table was read.
                if (provider is PostgreSqlConnectionProvider) loaded = false;
                EnsureLoaded(provider);
                Dictionary<string, string> ofType;
                if (!rows.TryGetValue(parts[0], out ofType) || !ofType.TryGetValue(parts[1], out data)) return;
            }
            if (session.StoredDataOf(theObject) == data) return;
            Unlink(theObject);
            session.SetStored(theObject, id, data);
            Fill(session, theObject, Parse(data));
            theObject.CallOnLoaded();
        }

        /// <summary>Before an object is filled again: its many-to-many links go (the stored ones come back with the values).</summary>
        static void Unlink(XPBaseObject theObject)
        {
            foreach (XPMemberInfo member in theObject.ClassInfo.Members.Where(IsLinkList))
            {
                XPBaseCollection links = theObject.GetAssociationCollection(member.Name, false);
                if (links == null) continue;
                foreach (XPBaseObject other in links.Cast<object>().OfType<XPBaseObject>().ToList())
                {
                    links.RemoveFromAssociation(other);
                    other.GetAssociationCollection(member.GetAssociatedMember().Name, false)?.RemoveFromAssociation(theObject);
                }
            }
        }

        /// <summary>Whether a row with the id is stored.</summary>
        public bool Contains(ConnectionProviderSql provider, string storedId)
        {
            string[] parts = SplitId(storedId);
            lock (this)
            {
                EnsureLoaded(provider);
                Dictionary<string, string> ofType;
                return rows.TryGetValue(parts[0], out ofType) && ofType.ContainsKey(parts[1]);
            }
        }

        static void Fill(Session session, XPBaseObject theObject, JObject values)
        {
            theObject.BeginLoading();
            try
            {
                theObject.CallOnLoading();
                foreach (XPMemberInfo member in theObject.ClassInfo.Members)
                {
                    JToken token;
                    if (member.IsKey || !values.TryGetValue(member.Name, out token)) continue;
                    if (IsLinkList(member))
                    {
                        FillLinks(session, theObject, member, token);
                    }
                    else if (member.IsPersistent && member.Property.GetSetMethod(true) != null)
                    {
                        bool known;
                        object value = ReadValue(session, theObject, member, token, out known);
                        if (known) member.SetValue(theObject, value);
                    }
                }
                foreach (DevExpress.ExpressApp.DC.IMemberInfo custom in CustomMembers(theObject))
                {
                    JToken token;
                    if (values.TryGetValue(custom.Name, out token)) custom.SetValue(theObject, ReadSimple(token, custom.MemberType));
                }
            }
            finally
            {
                theObject.EndLoading();
            }
        }

        /// <summary>Links the object with the stored other ends of a many-to-many association, on both sides.</summary>
        static void FillLinks(Session session, XPBaseObject theObject, XPMemberInfo member, JToken token)
        {
            JArray links = token as JArray;
            if (links == null || links.Count == 0) return;
            XPBaseCollection collection = theObject.GetAssociationCollection(member.Name, true);
            XPMemberInfo paired = member.GetAssociatedMember();
            foreach (JToken link in links)
            {
                Action<XPBaseObject> add = other =>
                {
                    if (!member.CollectionElementType.IsInstanceOfType(other)) return;
                    collection.AddFromAssociation(other);
                    other.GetAssociationCollection(paired.Name, false)?.AddFromAssociation(theObject);
                };
                XPBaseObject found = ResolveReference(session, link, add);
                if (found != null) add(found);
            }
        }

        static object ReadValue(Session session, XPBaseObject theObject, XPMemberInfo member, JToken token, out bool known)
        {
            known = true;
            if (member.ReferenceType != null)
            {
                XPBaseObject referenced = ResolveReference(session, token, later =>
                {
                    if (member.ReferenceType.IsInstanceOfType(later) && member.GetValue(theObject) == null) member.SetValue(theObject, later);
                });
                return referenced != null && member.ReferenceType.IsInstanceOfType(referenced) ? referenced : null;
            }
            ValueConverter converter = member.Converter;
            Type storageType = converter != null ? converter.StorageType : member.MemberType;
            if (!IsSimple(storageType))
            {
                known = false;
                return null;
            }
            object value = ReadSimple(token, storageType);
            return converter != null ? converter.ConvertFromStorageType(value) : value;
        }

        static object ReadSimple(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null) return null;
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(DateTime)) return DateTime.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (plain == typeof(DateTimeOffset)) return DateTimeOffset.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (plain == typeof(double)) return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
            if (plain == typeof(float)) return Convert.ToSingle(((JValue)token).Value, CultureInfo.InvariantCulture);
            if (plain == typeof(decimal)) return Convert.ToDecimal(((JValue)token).Value, CultureInfo.InvariantCulture);
            return token.ToObject(plain);
        }

        /// <summary>
        /// The object a stored reference names, from the session, loading its type first if needed.
        /// An object of a type being loaded right now may not be in the session yet: then null, and
        /// the session hands it to later once the load is done (still loading: no change is recorded).
        /// </summary>
        static XPBaseObject ResolveReference(Session session, JToken token, Action<XPBaseObject> later)
        {
            JObject reference = token as JObject;
            if (reference == null) return null;
            string typeName = (string)reference["$t"];
            string key = (string)reference["$k"];
            Type type = typeName == null ? null : FindType(typeName);
            if (type == null || key == null) return null;
            string id = StoredId(typeName, key);
            XPBaseObject found = session.FindStored(id);
            if (found == null)
            {
                session.EnsureTypeLoaded(type);
                found = session.FindStored(id);
                if (found == null)
                {
                    session.QueueReference(() =>
                    {
                        XPBaseObject made = session.FindStored(id);
                        if (made != null && !made.IsDeleted) later(made);
                    });
                }
            }
            return found != null && !found.IsDeleted ? found : null;
        }

        static JObject Parse(string data)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(data)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                                return JObject.Load(reader, new JsonLoadSettings { LineInfoHandling = LineInfoHandling.Ignore });
            }
        }
        #endregion

        #region writing
        /// <summary>
        /// Writes the saved objects and removes the deleted ones in one transaction, then takes the
        /// same changes into the copy kept here and records the written objects as stored in the session.
        /// </summary>
        public void CommitChanges(ConnectionProviderSql provider, Session session, IList<object> savedObjects, IList<object> deletedObjects)
        {
            List<Tuple<XPBaseObject, string, string>> writes = new List<Tuple<XPBaseObject, string, string>>();
            HashSet<string> removals = new HashSet<string>();
            foreach (XPBaseObject theObject in savedObjects.OfType<XPBaseObject>())
            {
                string key = KeyText(theObject.ClassInfo.GetId(theObject));
                if (!theObject.ClassInfo.IsPersistent || key == null) continue;
                string id = StoredId(theObject.GetType().FullName, key);
                string oldId = session.StoredIdOf(theObject);
                if (oldId != null && oldId != id) removals.Add(oldId);
                writes.Add(Tuple.Create(theObject, id, Serialize(theObject).ToString(Formatting.None)));
            }
            foreach (XPBaseObject theObject in deletedObjects.OfType<XPBaseObject>())
            {
                string oldId = session.StoredIdOf(theObject);
                if (oldId != null) removals.Add(oldId);
            }
            if (writes.Count == 0 && removals.Count == 0) return;
            lock (this)
            {
                EnsureLoaded(provider);
                provider.BeginTransaction();
                try
                {
                    foreach (string id in removals.Concat(writes.Select(w => w.Item2)))
                    {
                        string[] parts = SplitId(id);
                        Execute(provider, "DELETE FROM " + TableName + " WHERE TypeName = @p0 AND ObjectKey = @p1", parts[0], parts[1]);
                    }
                    foreach (Tuple<XPBaseObject, string, string> write in writes)
                    {
                        string[] parts = SplitId(write.Item2);
                        Execute(provider, "INSERT INTO " + TableName + " (TypeName, ObjectKey, Data) VALUES (@p0, @p1, @p2)", parts[0], parts[1], write.Item3);
                    }
                    provider.CommitTransaction();
                }
                catch
                {
                    try
                    {
                        provider.RollbackTransaction();
                    }
                    catch (Exception)
                    {
                    }
                    throw;
                }
                foreach (string id in removals)
                {
                    string[] parts = SplitId(id);
                    RowsOf(parts[0]).Remove(parts[1]);
                }
                foreach (Tuple<XPBaseObject, string, string> write in writes)
                {
                    string[] parts = SplitId(write.Item2);
                    RowsOf(parts[0])[parts[1]] = write.Item3;
                    XPMemberInfo key = write.Item1.ClassInfo.KeyProperty;
                    int last;
                    object value = key.GetValue(write.Item1);
                    if (value is int && lastKeys.TryGetValue(key.Property.DeclaringType.FullName, out last) && (int)value > last) lastKeys[key.Property.DeclaringType.FullName] = (int)value;
                }
            }
            foreach (Tuple<XPBaseObject, string, string> write in writes) session.SetStored(write.Item1, write.Item2, write.Item3);
        }

        static JObject Serialize(XPBaseObject theObject)
        {
            JObject values = new JObject();
            foreach (XPMemberInfo member in theObject.ClassInfo.Members)
            {
                if (IsLinkList(member))
                {
                    XPBaseCollection links = theObject.GetAssociationCollection(member.Name, false);
                    values[member.Name] = new JArray((links ?? (IEnumerable)new object[0]).OfType<XPBaseObject>().Where(o => !o.IsDeleted).Select(Reference));
                }
                else if (member.IsPersistent)
                {
                    JToken token = WriteValue(member, member.GetValue(theObject));
                    if (token != null) values[member.Name] = token;
                }
            }
            foreach (DevExpress.ExpressApp.DC.IMemberInfo custom in CustomMembers(theObject))
            {
                values[custom.Name] = WriteSimple(custom.GetValue(theObject));
            }
            return values;
        }

        /// <summary>The members of simple types added to the object's class at run time (XAF custom fields): stored like declared ones.</summary>
        static IEnumerable<DevExpress.ExpressApp.DC.IMemberInfo> CustomMembers(XPBaseObject theObject)
        {
            DevExpress.ExpressApp.DC.ITypeInfo typeInfo = DevExpress.ExpressApp.XafTypesInfo.Instance.FindTypeInfo(theObject.GetType());
            if (typeInfo == null) return Enumerable.Empty<DevExpress.ExpressApp.DC.IMemberInfo>();
            return typeInfo.Members.Where(x => x is DevExpress.ExpressApp.DC.MemberInfo && ((DevExpress.ExpressApp.DC.MemberInfo)x).IsCustom && IsSimple(x.MemberType)
                && theObject.ClassInfo.FindMember(x.Name) == null).ToList();
        }

        static JToken WriteValue(XPMemberInfo member, object value)
        {
            if (member.ReferenceType != null)
            {
                XPBaseObject referenced = value as XPBaseObject;
                return referenced != null && !referenced.IsDeleted ? Reference(referenced) : JValue.CreateNull();
            }
            ValueConverter converter = member.Converter;
            if (converter != null) value = converter.ConvertToStorageType(value);
            if (!IsSimple(converter != null ? converter.StorageType : member.MemberType)) return null;
            return WriteSimple(value);
        }

        static JToken WriteSimple(object value)
        {
            if (value == null) return JValue.CreateNull();
            if (value is DateTime) return new JValue(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            if (value is DateTimeOffset) return new JValue(((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture));
            if (value is double || value is float) return new JValue(((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
            if (value is decimal) return new JValue(((decimal)value).ToString(CultureInfo.InvariantCulture));
            return JToken.FromObject(value);
        }

        static JObject Reference(XPBaseObject theObject)
        {
            return new JObject { ["$t"] = theObject.GetType().FullName, ["$k"] = KeyText(theObject.ClassInfo.GetId(theObject)) };
        }
        #endregion

        /// <summary>Gives out integer keys above the highest stored one of the class that declares the key property.</summary>
        public int NextIntegerKey(ConnectionProviderSql provider, Type type)
        {
            XPMemberInfo key = XPClassInfo.Get(type).KeyProperty;
            string group = key == null ? type.FullName : key.Property.DeclaringType.FullName;
            lock (this)
            {
                EnsureLoaded(provider);
                int last;
                if (!lastKeys.TryGetValue(group, out last))
                {
                    foreach (KeyValuePair<string, Dictionary<string, string>> ofType in rows)
                    {
                        Type storedType = FindType(ofType.Key);
                        XPMemberInfo storedKey = storedType == null ? null : XPClassInfo.Get(storedType).KeyProperty;
                        if (storedKey == null || storedKey.Property.DeclaringType.FullName != group) continue;
                        foreach (string text in ofType.Value.Keys)
                        {
                            int value;
                            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > last) last = value;
                        }
                    }
                }
                // On a server database the sequence gives each key once to all instances (keys up to those stored before it are passed over).
                int next = last + 1;
                if (provider is PostgreSqlConnectionProvider) do next = Convert.ToInt32(provider.ExecuteScalar("SELECT nextval('XpoKeys')")); while (next <= last);
                lastKeys[group] = next;
                return next;
            }
        }

        /// <summary>Many-to-many ends: an association collection whose other end is a collection too. Both ends are stored.</summary>
        static bool IsLinkList(XPMemberInfo member)
        {
            if (!member.IsAssociationList) return false;
            XPMemberInfo paired = member.GetAssociatedMember();
            return paired != null && paired.IsAssociationList;
        }

        static bool IsSimple(Type type)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            return plain.IsPrimitive || plain.IsEnum || plain == typeof(string) || plain == typeof(decimal) || plain == typeof(DateTime)
                || plain == typeof(DateTimeOffset) || plain == typeof(Guid) || plain == typeof(TimeSpan) || plain == typeof(byte[]);
        }

        static string StoredId(string typeName, string key)
        {
            return typeName + "|" + key;
        }

        static string[] SplitId(string id)
        {
            int bar = id.IndexOf('|');
            return new[] { id.Substring(0, bar), id.Substring(bar + 1) };
        }

        static string KeyText(object key)
        {
            if (key == null) return null;
            if (key is Guid) return ((Guid)key).ToString("D");
            IFormattable formattable = key as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : key.ToString();
        }

        static object ParseKey(string text, Type type)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(Guid)) return Guid.Parse(text);
            if (plain == typeof(string)) return text;
            return Convert.ChangeType(text, plain, CultureInfo.InvariantCulture);
        }

        /// <summary>A persistent class by its full name, from the loaded assemblies.</summary>
        static Type FindType(string typeName)
        {
            Type type;
            if (typesByName.TryGetValue(typeName, out type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null && typeof(XPBaseObject).IsAssignableFrom(t));
            if (type != null) typesByName[typeName] = type;
            return type;
        }
    }
}
