// Stand-in for the ACT! SDK (Act.Framework.*, Act.Shared.*), which ships only with the ACT! product and can't be
// had here. Only the types and members that db/act_7_8 and ConnectorACT_7_8 call, written from those callers.
// A database is an in-memory store of contacts, companies, groups, histories, activities and products, one per
// .PAD file path (the file must exist); every ActFramework logged on to the same path shares it. Entities keep
// their field values by field name; Update() saves a new entity into its store, Delete() removes it.
// Serial numbers are read from the registry values the product writes (HKLM\SOFTWARE\Act).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Opportunities;
using Act.Framework.SupplementalFiles;
using Act.Framework.Users;

namespace Act.Framework
{
	public class ActFramework : IDisposable
	{
		static readonly Dictionary<string, Store> s_stores = new Dictionary<string, Store>(StringComparer.OrdinalIgnoreCase);

		public ContactManager Contacts { get; private set; }
		public CompanyManager Companies { get; private set; }
		public GroupManager Groups { get; private set; }
		public HistoryManager Histories { get; private set; }
		public ActivityManager Activities { get; private set; }
		public ProductManager Products { get; private set; }
		public SupplementalFileManager SupplementalFileManager { get; private set; }
		public User CurrentUser { get; private set; }

		/// <summary>Opens the database of the .PAD file; a missing file throws FileNotFoundException.</summary>
		public void LogOn(string padFile, string userName, string password)
		{
			// The user name and password are never checked in this stub, so any pair logs on to an
			// existing file and the user keeps only the name; the ACT! framework itself refuses a
			// wrong logon.
			if (!File.Exists(padFile))
				throw new FileNotFoundException("Database not found", padFile);
			Store s;
			lock (s_stores)
			{
				string key = Path.GetFullPath(padFile);
				if (!s_stores.TryGetValue(key, out s))
					s_stores[key] = s = new Store();
			}
			Contacts = new ContactManager(s);
			Companies = new CompanyManager(s);
			Groups = new GroupManager(s);
			Histories = new HistoryManager(s);
			Activities = new ActivityManager(s);
			Products = new ProductManager(s);
			SupplementalFileManager = new SupplementalFileManager();
			CurrentUser = new User(userName);
		}

		public bool IsLoggedOn { get { return Contacts != null; } }

		public void LogOff()
		{
			Contacts = null;
			Companies = null;
			Groups = null;
			Histories = null;
			Activities = null;
			Products = null;
			SupplementalFileManager = null;
			CurrentUser = null;
		}

		public void Dispose()
		{
			LogOff();
		}
	}

	/// <summary>The saved entities of one database.</summary>
	internal class Store
	{
		internal readonly List<Contact> Contacts = new List<Contact>();
		internal readonly List<Company> Companies = new List<Company>();
		internal readonly List<Group> Groups = new List<Group>();
		internal readonly List<History> Histories = new List<History>();
		internal readonly List<Activity> Activities = new List<Activity>();
		internal readonly List<Product> Products = new List<Product>();
	}
}

namespace Act.Framework.Users
{
	public class User
	{
		internal User(string name) { Name = name; }
		public Guid ID { get; } = Guid.NewGuid();
		public string Name { get; }
	}
}

namespace Act.Framework.Database
{
	public enum FieldDataType
	{
		Unknown, Character, LongText, Boolean, Currency, Number, Integer, LongDate, ShortDate, LongLocalTime, ShortLocalTime
	}
}

namespace Act.Framework.Entities
{
	/// <summary>Field values by field name; Update() saves a new entity into its store's list.</summary>
	public abstract class ActEntity
	{
		readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();
		readonly IList m_table;

		internal ActEntity(IList table)
		{
			m_table = table;
		}

		public Guid ID { get; } = Guid.NewGuid();

		internal object this[string name]
		{
			get { object v; return m_fields.TryGetValue(name, out v) ? v : null; }
			set { m_fields[name] = value; }
		}

		public virtual void Update()
		{
			lock (m_table)
				if (!m_table.Contains(this))
					m_table.Add(this);
		}

		public void Delete()
		{
			lock (m_table)
				m_table.Remove(this);
		}
	}

	/// <summary>A read-only snapshot of entities.</summary>
	public class EntityList<T> : IEnumerable
	{
		readonly List<T> m_items;

		internal EntityList(IEnumerable<T> items)
		{
			m_items = new List<T>(items);
		}

		public int Count { get { return m_items.Count; } }
		public T this[int i] { get { return m_items[i]; } }

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}
}

namespace Act.Framework.ComponentModel
{
	public class DBFieldDescriptor
	{
		public DBFieldDescriptor(string name, string tableName, FieldDataType type)
		{
			Name = DisplayName = name;
			TableName = tableName;
			ColumnName = name.Replace(" ", "").ToUpperInvariant();
			ACTFieldType = type;
		}

		public string Name { get; }
		public string DisplayName { get; }
		public string TableName { get; }
		public string ColumnName { get; }
		public FieldDataType ACTFieldType { get; }

		public object GetValue(object entity)
		{
			return ((ActEntity)entity)[Name];
		}

		public void SetValue(object entity, object value)
		{
			((ActEntity)entity)[Name] = value;
		}
	}

	public class SortCriteria
	{
		public SortCriteria(DBFieldDescriptor field, System.ComponentModel.ListSortDirection direction)
		{
			Field = field;
			Direction = direction;
		}

		public DBFieldDescriptor Field { get; }
		public System.ComponentModel.ListSortDirection Direction { get; }
	}
}

namespace Act.Framework.TimeZone
{
	public class TimeZoneInfo
	{
	}
}

namespace Act.Framework.CalendarDelegates
{
	public enum CalendarAccessLevel { None, Read, Write }
}

namespace Act.Framework.Companies
{
	public class Company : ActEntity
	{
		internal Company(Store s) : base(s.Companies) { }

		public Guid ParentID { get; set; }
	}

	public class CompanyList : EntityList<Company>
	{
		internal CompanyList(IEnumerable<Company> items) : base(items) { }
	}

	public class CompanyManager
	{
		internal static readonly DBFieldDescriptor[] Fields =
		{
			new DBFieldDescriptor("Company", "TBL_COMPANY", FieldDataType.Character),
			new DBFieldDescriptor("Phone", "TBL_COMPANY", FieldDataType.Character),
			new DBFieldDescriptor("City", "TBL_COMPANY", FieldDataType.Character),
			new DBFieldDescriptor("Revenue", "TBL_COMPANY", FieldDataType.Currency),
		};

		readonly Store m_store;
		internal CompanyManager(Store s) { m_store = s; }

		public DBFieldDescriptor[] GetFieldDescriptors() { return Fields; }
		public Company CreateCompany() { return new Company(m_store); }
		public CompanyList GetCompanies() { lock (m_store.Companies) return new CompanyList(m_store.Companies); }
		public CompanyList GetCompanyAsCompanyList(Company company) { return new CompanyList(new[] { company }); }
	}
}

namespace Act.Framework.Contacts
{
	public class Contact : ActEntity
	{
		internal Contact(Store s) : base(s.Contacts) { }

		public Guid CompanyID { get; private set; }
		public string Company { get { return (string)this["Company"]; } }

		public void SetCompanyLink(Company company)
		{
			CompanyID = company.ID;
			this["Company"] = company["Company"];
		}
	}

	public class ContactList : EntityList<Contact>
	{
		internal ContactList(IEnumerable<Contact> items) : base(items) { }
	}

	public class ContactManager
	{
		internal static readonly DBFieldDescriptor[] Fields =
		{
			new DBFieldDescriptor("Contact", "TBL_CONTACT", FieldDataType.Character),
			new DBFieldDescriptor("Company", "TBL_CONTACT", FieldDataType.Character),
			new DBFieldDescriptor("Title", "TBL_CONTACT", FieldDataType.Character),
			new DBFieldDescriptor("E-mail", "TBL_EMAIL", FieldDataType.Character),
			new DBFieldDescriptor("Birth Date", "TBL_CONTACT", FieldDataType.ShortDate),
		};

		readonly Store m_store;
		internal ContactManager(Store s) { m_store = s; }

		public DBFieldDescriptor[] GetFieldDescriptors() { return Fields; }
		public Contact CreateContact() { return new Contact(m_store); }

		public Contact CreateContact(Company company)
		{
			Contact c = new Contact(m_store);
			c.SetCompanyLink(company);
			return c;
		}

		public ContactList GetContacts() { lock (m_store.Contacts) return new ContactList(m_store.Contacts); }

		/// <summary>The company the contact is linked to, or null.</summary>
		public Company GetLinkedCompany(Contact contact)
		{
			lock (m_store.Companies)
				return m_store.Companies.Find(c => c.ID == contact.CompanyID);
		}
	}
}

namespace Act.Framework.Groups
{
	public class Group : ActEntity
	{
		internal Group(Store s) : base(s.Groups) { }
	}

	public class GroupList : EntityList<Group>
	{
		internal GroupList(IEnumerable<Group> items) : base(items) { }
	}

	public class GroupManager
	{
		internal static readonly DBFieldDescriptor[] Fields =
		{
			new DBFieldDescriptor("Group Name", "TBL_GROUP", FieldDataType.Character),
			new DBFieldDescriptor("Description", "TBL_GROUP", FieldDataType.LongText),
		};

		readonly Store m_store;
		internal GroupManager(Store s) { m_store = s; }

		public DBFieldDescriptor[] GetFieldDescriptors() { return Fields; }
		public Group CreateGroup() { return new Group(m_store); }
		public GroupList GetGroups() { lock (m_store.Groups) return new GroupList(m_store.Groups); }
	}
}

namespace Act.Framework.Opportunities
{
	public class Opportunity : ActEntity
	{
		internal Opportunity(IList table) : base(table) { }
	}

	public class OpportunityList : EntityList<Opportunity>
	{
		internal OpportunityList(IEnumerable<Opportunity> items) : base(items) { }
	}

	public class Product : ActEntity
	{
		internal Product(Store s) : base(s.Products) { }
	}

	public class ProductManager
	{
		internal static readonly DBFieldDescriptor[] Fields =
		{
			new DBFieldDescriptor("Name", "TBL_PRODUCT", FieldDataType.Character),
			new DBFieldDescriptor("Item Number", "TBL_PRODUCT", FieldDataType.Character),
			new DBFieldDescriptor("Cost", "TBL_PRODUCT", FieldDataType.Currency),
			new DBFieldDescriptor("Price", "TBL_PRODUCT", FieldDataType.Currency),
		};

		readonly Store m_store;
		internal ProductManager(Store s) { m_store = s; }

		public DBFieldDescriptor[] GetFieldDescriptors() { return Fields; }

		public DBFieldDescriptor GetFieldDescriptor(string name)
		{
			return Array.Find(Fields, f => f.Name == name);
		}

		/// <summary>Saved at once.</summary>
		public Product CreateProduct(string name, string itemNumber, decimal cost, decimal price)
		{
			Product p = new Product(m_store);
			p["Name"] = name;
			p["Item Number"] = itemNumber;
			p["Cost"] = cost;
			p["Price"] = price;
			p.Update();
			return p;
		}

		/// <summary>Sorted by the first criterion's field as text.</summary>
		public Act.Shared.Collections.DataList GetProducts(SortCriteria[] sort)
		{
			List<Product> l;
			lock (m_store.Products)
				l = new List<Product>(m_store.Products);
			if (sort != null && sort.Length > 0)
			{
				SortCriteria s = sort[0];
				l.Sort((a, b) => string.Compare(Convert.ToString(s.Field.GetValue(a)), Convert.ToString(s.Field.GetValue(b)),
					StringComparison.CurrentCultureIgnoreCase) * (s.Direction == System.ComponentModel.ListSortDirection.Descending ? -1 : 1));
			}
			return new Act.Shared.Collections.DataList(l);
		}

		public void DeleteProducts(Product[] products)
		{
			foreach (Product p in products)
				p.Delete();
		}
	}
}

namespace Act.Shared.Collections
{
	public class DataList : IEnumerable
	{
		readonly IList m_items;
		internal DataList(IList items) { m_items = items; }
		public int Count { get { return m_items.Count; } }
		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}
}

namespace Act.Shared.Licensing
{
	/// <summary>The serial numbers of the installed product, from HKLM\SOFTWARE\Act.</summary>
	public class LicenseManager
	{
		const string KEY = "SOFTWARE\\Act";

		public string ProductTier
		{
			get { return read(KEY + "\\Install", "Type") ?? ""; }
		}

		public string SerialNumber
		{
			get { return read(KEY, "SerialNumberWORKGROUP") ?? read(KEY, "SerialNumberBASIC"); }
		}

		/// <summary>The serial numbers found, upper case; empty when none is installed.</summary>
		public string[] GetSerialNumbers()
		{
			List<string> l = new List<string>();
			foreach (string name in new[] { "SerialNumberWORKGROUP", "SerialNumberBASIC" })
			{
				string s = read(KEY, name);
				if (!string.IsNullOrEmpty(s))
					l.Add(s.ToUpperInvariant());
			}
			return l.ToArray();
		}

		static string read(string key, string name)
		{
			using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key))
				return k == null ? null : k.GetValue(name) as string;
		}
	}
}

namespace Act.Framework.SupplementalFiles
{
	public enum AttachmentMate { AttachmentHistory, Activity }

	public class Attachment
	{
		internal Attachment(string fileName) { FileName = fileName; }
		public string FileName { get; }
	}

	public class SupplementalFileManager
	{
		/// <summary>The attachment keeps the file's name; the file itself is not copied.</summary>
		public Attachment CreateAttachment(AttachmentMate mate, string filePath, string displayName, bool removeOriginal)
		{
			return new Attachment(Path.GetFileName(filePath));
		}
	}
}

namespace Act.Framework.Histories
{
	/// <summary>The numbered history types (see db/act_7_8/ActHistoryTableContact.cs).</summary>
	public enum SystemHistoryType
	{
		GeneralHistory = 0, SystemModified = 1, SystemCreated = 2, Appointment = 5, Call = 6, Conversation = 7, Note = 8,
		Other = 9, Activity = 10, System = 11, ClientActivity = 12, SystemActivity = 13, PersonalActivity = 14,
		Calendar = 15, Email = 16, SalesLiterature = 17, Leads = 24, ChangeOwner = 25, ALCount = 26, Rating = 27,
		GroupChanged = 32, SetReadOnly = 33, SetReadWrite = 34, ProjectChanged = 50, Personal = 51, SalesActivity = 52,
		ServiceActivity = 53, OtherActivity = 54, PaymentActivity = 55, FaxActivity = 56, DeliveryActivity = 57,
		ReceiptActivity = 58, TechSupportActivity = 59, MarketingActivity = 60, AccountingActivity = 61,
		LunchActivity = 62, PhoneCallActivity = 63, FollowUpActivity = 65, ErrandActivity = 66, MealActivity = 67,
		MeetingActivity = 68, Attachment = 101, EmailHistory = 102, ExchangeEmail = 103, ExchangeContacts = 104,
		Document_From_eMerge = 105, CampaignResponse = 110, CompleteActivity = 111, Fax = 112,
		// archived company e-mail (ActPhysTableCompanyHistoryEmail.cs: "101 = eMergeAttachment, 102 = eMergeEmail")
		AttachmentArchived = 101, EmailArchived = 102
	}

	public class HistoryType
	{
		public HistoryType(SystemHistoryType type)
		{
			ClearType = (int)type;
			Name = Description = type.ToString();
		}

		public string Name { get; }
		public string Description { get; }
		/// <summary>The type's number.</summary>
		public int ClearType { get; }
	}

	public class History : ActEntity
	{
		internal History(Store s) : base(s.Histories) { }

		public HistoryType HistoryType
		{
			get { return (HistoryType)this["HistoryType"]; }
			set { this["HistoryType"] = value; this["HistoryTypeID"] = value.ClearType; }
		}

		public Attachment Attachment { get { return (Attachment)this["Attachment"]; } set { this["Attachment"] = value; } }
		public string Regarding { get { return (string)this["Regarding"]; } set { this["Regarding"] = value; } }
		public CompanyList CompanyList { get; set; }
		public ContactList ContactList { get; internal set; }
		public OpportunityList OpportunityList { get; } = new OpportunityList(new Opportunity[0]);
	}

	public class HistoryList : EntityList<History>
	{
		internal HistoryList(IEnumerable<History> items) : base(items) { }
	}

	public class HistoryManager
	{
		internal static readonly DBFieldDescriptor[] Fields =
		{
			new DBFieldDescriptor("Regarding", "TBL_HISTORY", FieldDataType.Character),
			new DBFieldDescriptor("Details", "TBL_HISTORY", FieldDataType.LongText),
			new DBFieldDescriptor("Start Time", "TBL_HISTORY", FieldDataType.LongLocalTime),
			new DBFieldDescriptor("Duration", "TBL_HISTORY", FieldDataType.Integer),
			new DBFieldDescriptor("HistoryType", "TBL_HISTORY", FieldDataType.Character),
			new DBFieldDescriptor("HistoryTypeID", "TBL_HISTORY", FieldDataType.Integer),
			new DBFieldDescriptor("Attachment", "TBL_HISTORY", FieldDataType.Character),
		};

		readonly Store m_store;
		internal HistoryManager(Store s) { m_store = s; }

		public DBFieldDescriptor[] GetFieldDescriptors() { return Fields; }
		public HistoryList GetHistories() { lock (m_store.Histories) return new HistoryList(m_store.Histories); }

		/// <summary>One type per named system type.</summary>
		public HistoryType[] GetHistoryTypes(bool includeSystem, bool includeUser)
		{
			List<HistoryType> l = new List<HistoryType>();
			foreach (SystemHistoryType t in Enum.GetValues(typeof(SystemHistoryType)))
				l.Add(new HistoryType(t));
			return l.ToArray();
		}

		public History CreateHistory(Contact contact, Guid contactId, HistoryType type, bool isPrivate, DateTime start,
			DateTime end, string regarding, string details)
		{
			return CreateHistory(new ContactList(new[] { contact }), null, null, Guid.Empty, type, isPrivate, start, end,
				regarding, details, null, Guid.Empty, Guid.Empty);
		}

		public History CreateHistory(ContactList contacts, GroupList groups, CompanyList companies, Guid opportunityId,
			HistoryType type, bool isPrivate, DateTime start, DateTime end, string regarding, string details,
			Attachment attachment, Guid createUserId, Guid managerId)
		{
			History h = new History(m_store);
			h.ContactList = contacts;
			h.CompanyList = companies;
			h.HistoryType = type;
			h["Start Time"] = start;
			h["Duration"] = (int)(end - start).TotalMinutes;
			h.Regarding = regarding;
			h["Details"] = details;
			h.Attachment = attachment;
			return h;
		}
	}
}

namespace Act.Framework.Activities
{
	public enum ActivityInvitationStatus { None, Accepted, Declined }
	public enum ActivityPriority { Low, Medium, High }
	public enum ActivityRecurDayType { Day, Weekday, WeekendDay }
	public enum ActivityRecurModifier { First, Second, Third, Fourth, Last }
	public enum ActivityRecurPeriod { None, Daily, Weekly, Monthly, Yearly }
	public enum ActivityRecordSource { Act, Outlook }

	public class ActivityRecurSpec
	{
	}

	public class ActivityType
	{
		internal ActivityType(string name) { Name = Description = name; }
		public string Name { get; }
		public string Description { get; }
		public override string ToString() { return Name; }
	}

	public class ActivityContact
	{
		internal ActivityContact(Contact c) { Key = c.ID; }
		public Guid Key { get; }
	}

	public class ActivityContactCollection : IEnumerable
	{
		readonly List<ActivityContact> m_items = new List<ActivityContact>();
		public void Add(Contact contact) { m_items.Add(new ActivityContact(contact)); }
		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}

	public class Activity : ActEntity
	{
		internal CompanyList m_companies;

		internal Activity(Store s) : base(s.Activities) { }

		public Guid ActivityId { get { return ID; } }
		public ActivityType Type { get { return (ActivityType)this["Type"]; } set { this["Type"] = value; } }
		public int LeadMinutes { get { return (int)(this["LeadMinutes"] ?? 0); } set { this["LeadMinutes"] = value; } }
		public bool IsAlarmed { get { return (bool)(this["IsAlarmed"] ?? false); } set { this["IsAlarmed"] = value; } }
		public Guid OrganizeUserId { get; set; }
		public Guid CreateUserId { get; private set; }
		public Attachment Attachment { get; set; }
		public ActivityContactCollection ActivityContacts { get; } = new ActivityContactCollection();

		public void SetCreateUserID(Guid id) { CreateUserId = id; }
		public ActivityContactCollection GetActivityContactsFromDB() { return ActivityContacts; }
		public CompanyList GetCompaniesFromDB() { return m_companies; }
	}

	/// <summary>A new activity; Update() saves it as an instance with the same ActivityId.</summary>
	public class ActivityTemplate
	{
		readonly Activity m_act;

		internal ActivityTemplate(Activity act) { m_act = act; }

		public Guid ActivityId { get { return m_act.ActivityId; } }
		public ActivityContactCollection ActivityContacts { get { return m_act.ActivityContacts; } }
		public void SetCompanies(CompanyList companies) { m_act.m_companies = companies; }
		public void Update() { m_act.Update(); }
	}

	public class ActivityList : EntityList<Activity>
	{
		internal ActivityList(IEnumerable<Activity> items) : base(items) { }
	}

	public class ActivityManager
	{
		internal static readonly DBFieldDescriptor[] Fields =
		{
			new DBFieldDescriptor("ActivityId", "TBL_ACTIVITY", FieldDataType.Character),
			new DBFieldDescriptor("Regarding", "TBL_ACTIVITY", FieldDataType.Character),
			new DBFieldDescriptor("Details", "TBL_ACTIVITY", FieldDataType.LongText),
			new DBFieldDescriptor("Start Time", "TBL_ACTIVITY", FieldDataType.LongLocalTime),
			new DBFieldDescriptor("Type", "TBL_ACTIVITY", FieldDataType.Character),
			new DBFieldDescriptor("LeadMinutes", "TBL_ACTIVITY", FieldDataType.Integer),
			new DBFieldDescriptor("IsAlarmed", "TBL_ACTIVITY", FieldDataType.Boolean),
		};

		static readonly ActivityType[] s_types =
			{ new ActivityType("Call"), new ActivityType("Meeting"), new ActivityType("To-do"), new ActivityType("Personal Activity") };

		readonly Store m_store;
		internal ActivityManager(Store s) { m_store = s; }

		public DBFieldDescriptor[] GetFieldDescriptors() { return Fields; }
		public ActivityType[] GetActivityTypes(bool includeUserTypes) { return s_types; }

		public ActivityTemplate CreateActivity(ActivityType type)
		{
			Activity a = new Activity(m_store);
			a.Type = type;
			return new ActivityTemplate(a);
		}

		public ActivityList GetActivities() { lock (m_store.Activities) return new ActivityList(m_store.Activities); }

		public ActivityList GetActivityInstancesByActivityId(Guid[] ids)
		{
			lock (m_store.Activities)
				return new ActivityList(m_store.Activities.FindAll(a => Array.IndexOf(ids, a.ActivityId) >= 0));
		}
	}
}
