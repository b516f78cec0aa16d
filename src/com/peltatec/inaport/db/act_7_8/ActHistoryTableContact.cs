using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;


namespace com.peltatec.inaport.db.act_7_8
{
    /// <summary>
    /// Contact history limited to the listed type codes; the second constructor uses the same list,
    /// so both must be kept in step.
    /// </summary>
    public class ActPhysTableContactHistory : ActPhysTableHistory
    {
        public ActPhysTableContactHistory(ActFramework fw)
                            :base(fw)
        {
            // Type codes map to the names in the trailing comments; only these types are read or
            // matched by this table.
            m_mgr = new ActManagerHistory(fw, new int[] {
                                                            0,      // GeneralHistory
                                                            1,      // SystemModified
                                                            2,      // SystemCreated
                                                            5,      // Appointment
                                                            6,      // Call
                                                            7,      // Conversation
                                                            8,      // Note
                                                            9,      // Other
                                                           17,      // Sales Literature
                                                           24,      // Leads
                                                           25,      // Change Owner
                                                           26,      // AL Count
                                                           27,      // Rating
                                                           32,      // Group Changed
                                                           33,      // Set ReadOnly
                                                           34,      // Set ReadWrite
                                                           50,      // Project Changed
                                                           64,      // ----
                                                          110,      // Campaign Response
                                                          111,      // Complete Activity
                                                          112       // Fax
                                                       },
                                                       true,
                                                       true,
                                                       AggregationType.HAS_AGGREGATE);
        }

        /// <summary>
        /// Same type list as the other constructor; the block of codes above is a shorter summary
        /// and not the full list.
        /// </summary>
        public ActPhysTableContactHistory(ActFramework fw, com.peltatec.inaport.profile.IPTableNode node, com.peltatec.inaport.db.connectors.ConnectorBase con)
                            :base(fw, node, con)
        {
            // 0 : History
            // 1 : System Modified
            // 2 : System Created
            // 5 : Appointment
            // 6 : Call
            // 7 : Conversation
            // 8 : Note
            // 9 : Other
            // 17 : Sales Literature
            // 24 : Leads

           m_mgr = new ActManagerHistory(fw, new int[] {
                                                            0,      // GeneralHistory
                                                            1,      // SystemModified
                                                            2,      // SystemCreated
                                                            5,      // Appointment
                                                            6,      // Call
                                                            7,      // Conversation
                                                            8,      // Note
                                                            9,      // Other
                                                           17,      // Sales Literature
                                                           24,      // Leads
                                                           25,      // Change Owner
                                                           26,      // AL Count
                                                           27,      // Rating
                                                           32,      // Group Changed
                                                           33,      // Set ReadOnly
                                                           34,      // Set ReadWrite
                                                           50,      // Project Changed
                                                           64,      // ----
                                                          110,      // Campaign Response
                                                          111,      // Complete Activity
                                                          112       // Fax
                                                       },
                                                       true,
                                                       true,
                                                       AggregationType.HAS_AGGREGATE);


        }

    }

    /// <summary>
    /// Like the contact history table but also takes the activity, calendar, e-mail, attachment and
    /// Exchange types.
    /// </summary>
    public class ActPhysTableContactHistoryAll : ActPhysTableHistory
    {
        public ActPhysTableContactHistoryAll(ActFramework fw)
                            : base(fw)
        {
            // Each constructor repeats this list; a change made in one must be made in the other.
            m_mgr = new ActManagerHistory(fw, new int[]{
                0,      // GeneralHistory
               1,      // SystemModified
               2,      // SystemCreated
               5,      // Appointment
               6,      // Call
               7,      // Conversation
               8,      // Note
               9,      // Other
              10,      // Activity
              11,      // System
              12,      // Client activity
              13,      // System activity
              14,      // Personal activity
              15,      // Calendar
              16,      // Email
              17,      // Sales Literature
              24,      // Leads
              25,      // Change Owner
              26,      // AL Count
              27,      // Rating
              32,      // Group Changed
              33,      // Set ReadOnly
              34,      // Set ReadWrite
              50,      // Project Changed
              51      ,// Personal
              52,      // Sales Activity
              53,      // Service Activity
              54,      // Other Activity
              55,      // Payment Activity
              56,      // Fax Activity
              57,      // Delivery Activity
              58,      // Receipt Activity
              59,      // Tech Support Activity
              60,      // Marketing Activity
              61,      // Accounting Activity
              62,      // Lunch Activity
              63,      // Phone Call Activity
              64,      // ----
              65,      // Follow-up Activity
              66,      // Errand Activity
              67,      // Meal Activity
              68,      // Meeting Activity
             101,      // Attachment
             102,      // Email History
             103,      // Exchange Email
             104,      // Exchange Contacts
             110,      // Campaign Response
             111,      // Complete Activity
             112       // Fax
            }, true, true, AggregationType.HAS_AGGREGATE);

        }

        public ActPhysTableContactHistoryAll(ActFramework fw, com.peltatec.inaport.profile.IPTableNode node, com.peltatec.inaport.db.connectors.ConnectorBase con)
                            : base(fw, node, con)
        {
            m_mgr = new ActManagerHistory(fw, new int[]{
                0,      // GeneralHistory
               1,      // SystemModified
               2,      // SystemCreated
               5,      // Appointment
               6,      // Call
               7,      // Conversation
               8,      // Note
               9,      // Other
              10,      // Activity
              11,      // System
              12,      // Client activity
              13,      // System activity
              14,      // Personal activity
              15,      // Calendar
              16,      // Email
              17,      // Sales Literature
              24,      // Leads
              25,      // Change Owner
              26,      // AL Count
              27,      // Rating
              32,      // Group Changed
              33,      // Set ReadOnly
              34,      // Set ReadWrite
              50,      // Project Changed
              51      ,// Personal
              52,      // Sales Activity
              53,      // Service Activity
              54,      // Other Activity
              55,      // Payment Activity
              56,      // Fax Activity
              57,      // Delivery Activity
              58,      // Receipt Activity
              59,      // Tech Support Activity
              60,      // Marketing Activity
              61,      // Accounting Activity
              62,      // Lunch Activity
              63,      // Phone Call Activity
              64,      // ----
              65,      // Follow-up Activity
              66,      // Errand Activity
              67,      // Meal Activity
              68,      // Meeting Activity
             101,      // Attachment
             102,      // Email History
             103,      // Exchange Email
             104,      // Exchange Contacts
             110,      // Campaign Response
             111,      // Complete Activity
             112       // Fax
            }, true, true, AggregationType.HAS_AGGREGATE);
        }
    }

    /// <summary>
    /// History restricted to type 101, with new rows created as attachment history.
    /// </summary>
    public class ActPhysTableContactHistoryAttachments : ActPhysTableHistory
    {
        public ActPhysTableContactHistoryAttachments(ActFramework fw)
            : base(fw)
        {
            // The false flag differs from the general tables, which pass true here.
            m_mgr = new ActManagerHistory(fw, new int[] { 101}, false, true, AggregationType.HAS_AGGREGATE);

            // Replaces the general-history default so rows inserted through this table are
            // attachments.
            this.DefaultHistType = new Act.Framework.Histories.HistoryType(Act.Framework.Histories.SystemHistoryType.Attachment);
        }

        public ActPhysTableContactHistoryAttachments(ActFramework fw, 
            com.peltatec.inaport.profile.IPTableNode node, 
            com.peltatec.inaport.db.connectors.ConnectorBase con)
            : base(fw, node, con)
        {
            m_mgr = new ActManagerHistory(fw, new int[] { 101} , false, true, AggregationType.HAS_AGGREGATE);

            this.DefaultHistType = new Act.Framework.Histories.HistoryType(Act.Framework.Histories.SystemHistoryType.Attachment);
        }

    }


    /// <summary>
    /// E-mail history over types 16, 101 and 102; uses an owned aggregate, unlike the other history
    /// tables.
    /// </summary>
    public class ActPhysTableContactHistoryEmail : ActPhysTableHistory
    {
        public ActPhysTableContactHistoryEmail(ActFramework fw)
            : base(fw)
        {
            m_mgr = new ActManagerHistory(fw, new int[] { 16, 101, 102 }, false, true, AggregationType.OWNED_AGGREGATE);

            // New rows default to e-mail history instead of general history.
            this.DefaultHistType = new Act.Framework.Histories.HistoryType(Act.Framework.Histories.SystemHistoryType.EmailHistory);
        }

        public ActPhysTableContactHistoryEmail(ActFramework fw,
            com.peltatec.inaport.profile.IPTableNode node,
            com.peltatec.inaport.db.connectors.ConnectorBase con)
            : base(fw, node, con)
        {
            m_mgr = new ActManagerHistory(fw, new int[] { 16, 101, 102 }, false, true, AggregationType.OWNED_AGGREGATE);

            this.DefaultHistType = new Act.Framework.Histories.HistoryType(Act.Framework.Histories.SystemHistoryType.EmailHistory);
        }
    }


}
