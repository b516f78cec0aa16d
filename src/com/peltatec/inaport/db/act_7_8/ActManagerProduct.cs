/*
 * Wraps the framework's product manager so generic table code can use it. It exposes the product
 * field descriptors, builds a product list sorted by name for enumeration and caches it, creates
 * new products with fixed placeholder values, and deletes products one at a time.
 */
using System.Collections.Generic;

using Act.Framework;
using Act.Framework.Entities;
using Act.Framework.ComponentModel;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace com.peltatec.inaport.db.act_7_8
{
		public class ActManagerProduct : ActManagerBase
		{
			private ProductManager m_mgr;
			
			private DataList m_list = null;

			public ActManagerProduct(ActFramework fw) : base(fw)
		{
			m_mgr = fw.Products;
		}

		public override object getActManager()
		{
			return m_mgr;
		}


		//Returns an array of DBField descriptors
		public override DBFieldDescriptor[] getFieldDescriptors()
		{
			return m_mgr.GetFieldDescriptors();
		}

		private DataList getDBList()
			{
				// The sorted list is fetched on first use and cached in m_list, so every later
				// enumeration reuses that same list instead of querying again.
				if(m_list == null)
				{
					SortCriteria sort = new SortCriteria(m_mgr.GetFieldDescriptor("Name"), System.ComponentModel.ListSortDirection.Ascending);
					m_list =  m_mgr.GetProducts(new SortCriteria[]{sort});
				}
				return m_list;
			}

			//Returns an enumerator over the set of product objects
			public override System.Collections.IEnumerator getEnum()
			{
				return getDBList().GetEnumerator();
			}

			public override object newEntity()
			{
				return m_mgr.CreateProduct("NewProduct", "NewCode", 0, 0);
			}

			public override object findEntity(string guid)
			{
				return null;
			}

		// Delete an entity from the ACT database
		public override void deleteEntity(object entity)
			{
				// The manager deletes an array of products, so the single entity is wrapped in a
				// one-element array; an argument that is not a Product throws InvalidCastException
				// at the cast.
				m_mgr.DeleteProducts(new Product[]{(Product)entity});
			}

		}


}
