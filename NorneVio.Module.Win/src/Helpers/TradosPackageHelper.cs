/*
 * Reads and extends the customers and users that Trados Studio keeps in its projects file
 * (projects.xml, found by HelpersWin.DetectTradosProjectsFile). The file's root holds, beside
 * <Projects>, a <Customers> list of <Customer Guid Name Email/> and a <Users> list of
 * <User UserId FullName Description Email PhoneNumber/>. The lists are returned as
 * NPTradosStudioCustomer and NPTradosStudioUser rows; the create methods append one entry and save
 * the file, and answer with success and, on failure, the reason. Studio reads the file when it
 * starts, so new entries show up there after a restart of Studio.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using DevExpress.ExpressApp;

namespace NorneVio.Module.Win.Helpers
{
    public static class TradosPackageHelper
    {
        #region Customers
        /// <summary>
        /// Studio customers in file order; an empty list when the file is missing or unreadable.
        /// </summary>
        public static List<NPTradosStudioCustomer> GetStudioCustomers(IObjectSpace os)
        {
            var result = new List<NPTradosStudioCustomer>();
            XDocument doc = LoadProjectsFile();
            XElement customers = doc?.Root?.Element("Customers");
            if (customers == null)
                return result;

            foreach (XElement node in customers.Elements("Customer"))
            {
                result.Add(new NPTradosStudioCustomer
                {
                    objectSpace = os,
                    Id = (string)node.Attribute("Guid"),
                    Name = (string)node.Attribute("Name"),
                    Email = (string)node.Attribute("Email")
                });
            }
            return result;
        }

        /// <summary>
        /// Adds the customer under its Id (a Guid string) unless the name is blank or a customer
        /// with the same name or Id exists already.
        /// </summary>
        public static KeyValuePair<bool, string> CreateCustomer(IObjectSpace os, NPTradosStudioCustomer customer)
        {
            if (customer == null || Module.Helpers.Helpers.IsNullOrWhiteSpace(customer.Name))
                return new KeyValuePair<bool, string>(false, "The customer needs a name.");

            Guid id;
            if (!Guid.TryParse(customer.Id, out id))
            {
                id = Guid.NewGuid();
                customer.Id = id.ToString();
            }

            string path;
            XDocument doc = LoadProjectsFile(out path);
            if (doc?.Root == null)
                return new KeyValuePair<bool, string>(false, "The Trados Studio projects file was not found or can't be read: " + path);

            XElement customers = GetOrAddList(doc.Root, "Customers");
            string name = customer.Name.Trim();
            if (customers.Elements("Customer").Any(x => string.Equals((string)x.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals((string)x.Attribute("Guid"), customer.Id, StringComparison.OrdinalIgnoreCase)))
                return new KeyValuePair<bool, string>(false, "Trados Studio already has a customer named " + name + ".");

            customers.Add(new XElement("Customer",
                new XAttribute("Guid", customer.Id),
                new XAttribute("Name", name),
                new XAttribute("Email", customer.Email ?? string.Empty)));
            return SaveProjectsFile(doc, path);
        }
        #endregion

        #region Users
        /// <summary>
        /// Studio users in file order; an empty list when the file is missing or unreadable.
        /// </summary>
        public static List<NPTradosStudioUser> GetStudioUsers(IObjectSpace os)
        {
            var result = new List<NPTradosStudioUser>();
            XDocument doc = LoadProjectsFile();
            XElement users = doc?.Root?.Element("Users");
            if (users == null)
                return result;

            foreach (XElement node in users.Elements("User"))
            {
                string userId = (string)node.Attribute("UserId");
                string fullName = (string)node.Attribute("FullName");
                result.Add(new NPTradosStudioUser
                {
                    objectSpace = os,
                    FullName = Module.Helpers.Helpers.IsNullOrWhiteSpace(fullName) ? userId : fullName,
                    TmUserId = userId,
                    Description = (string)node.Attribute("Description"),
                    Email = (string)node.Attribute("Email"),
                    Phone = (string)node.Attribute("PhoneNumber")
                });
            }
            return result;
        }

        /// <summary>
        /// Adds the user under its TM user id (the full name when that is blank) unless the full
        /// name is blank or a user with the same id or full name exists already.
        /// </summary>
        public static KeyValuePair<bool, string> CreateUser(IObjectSpace os, NPTradosStudioUser user)
        {
            if (user == null || Module.Helpers.Helpers.IsNullOrWhiteSpace(user.FullName))
                return new KeyValuePair<bool, string>(false, "The user needs a full name.");

            string path;
            XDocument doc = LoadProjectsFile(out path);
            if (doc?.Root == null)
                return new KeyValuePair<bool, string>(false, "The Trados Studio projects file was not found or can't be read: " + path);

            string fullName = user.FullName.Trim();
            string userId = Module.Helpers.Helpers.IsNullOrWhiteSpace(user.TmUserId) ? fullName : user.TmUserId.Trim();
            XElement users = GetOrAddList(doc.Root, "Users");
            if (users.Elements("User").Any(x => string.Equals((string)x.Attribute("UserId"), userId, StringComparison.OrdinalIgnoreCase)
                || string.Equals((string)x.Attribute("FullName"), fullName, StringComparison.OrdinalIgnoreCase)))
                return new KeyValuePair<bool, string>(false, "Trados Studio already has a user " + fullName + ".");

            users.Add(new XElement("User",
                new XAttribute("UserId", userId),
                new XAttribute("FullName", fullName),
                new XAttribute("Description", user.Description ?? string.Empty),
                new XAttribute("Email", user.Email ?? string.Empty),
                new XAttribute("PhoneNumber", user.Phone ?? string.Empty)));
            return SaveProjectsFile(doc, path);
        }
        #endregion

        #region File
        private static XDocument LoadProjectsFile()
        {
            string path;
            return LoadProjectsFile(out path);
        }

        private static XDocument LoadProjectsFile(out string path)
        {
            path = HelpersWin.DetectTradosProjectsFile();
            if (Module.Helpers.Helpers.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return null;
            try
            {
                return XDocument.Load(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static XElement GetOrAddList(XElement root, string name)
        {
            XElement list = root.Element(name);
            if (list == null)
            {
                list = new XElement(name);
                root.Add(list);
            }
            return list;
        }

        private static KeyValuePair<bool, string> SaveProjectsFile(XDocument doc, string path)
        {
            try
            {
                doc.Save(path);
                return new KeyValuePair<bool, string>(true, string.Empty);
            }
            catch (Exception ex)
            {
                return new KeyValuePair<bool, string>(false, ex.Message);
            }
        }
        #endregion
    }
}
