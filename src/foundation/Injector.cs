using System;
using System.Collections.Generic;
using System.Reflection;

namespace fenlevio.foundation
{
	/// <summary>
	/// Holds one instance per bound type and fills the [Inject] fields and properties of objects
	/// with them. A child injector answers from its own bindings first and falls back to its
	/// parent's, so a child binding shadows the parent's binding of the same type.
	/// </summary>
	public class Injector
	{
		private const BindingFlags MEMBER_FLAGS =
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, MemberInfo[]> _injectedMembersByType = new Dictionary<Type, MemberInfo[]>();

		private readonly Injector _parent;
		private readonly Dictionary<Type, object> _bindings = new Dictionary<Type, object>();
		// Binding order, so the context injects the instances in the order they were bound.
		private readonly List<Type> _bindingOrder = new List<Type>();

		public Injector() : this(null)
		{
		}

		public Injector(Injector parent)
		{
			_parent = parent;
		}

		public Injector Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Binds the instance under T, the declared type (Bind(questQueries) with an IQuestQueries
		/// variable binds IQuestQueries). Binding a type again replaces the earlier instance.
		/// </summary>
		public void Bind<T>(T instance)
		{
			Type type = typeof(T);
			if (!_bindings.ContainsKey(type))
			{
				_bindingOrder.Add(type);
			}
			_bindings[type] = instance;
		}

		/// <summary>
		/// The instance bound to T here or, failing that, in a parent; default(T) when none is.
		/// </summary>
		public T GetInstance<T>()
		{
			object instance;
			if (TryGetInstance(typeof(T), out instance))
			{
				return (T)instance;
			}
			return default(T);
		}

		public bool TryGetInstance(Type type, out object instance)
		{
			for (Injector injector = this; injector != null; injector = injector._parent)
			{
				if (injector._bindings.TryGetValue(type, out instance))
				{
					return true;
				}
			}
			instance = null;
			return false;
		}

		/// <summary>
		/// The instances bound on this injector (not its parent's), in binding order.
		/// </summary>
		public List<object> GetOwnBoundInstances()
		{
			List<object> result = new List<object>(_bindingOrder.Count);
			for (int i = 0; i < _bindingOrder.Count; i++)
			{
				result.Add(_bindings[_bindingOrder[i]]);
			}
			return result;
		}

		/// <summary>
		/// Fills every [Inject] field and property of target, through its whole class hierarchy
		/// and at any access level, with the instance bound to the member's type. Members whose
		/// type is bound nowhere keep their value.
		/// </summary>
		public void Inject(object target)
		{
			if (target == null)
			{
				return;
			}

			MemberInfo[] members = GetInjectedMembers(target.GetType());
			for (int i = 0; i < members.Length; i++)
			{
				FieldInfo field = members[i] as FieldInfo;
				if (field != null)
				{
					object value;
					if (TryGetInstance(field.FieldType, out value))
					{
						field.SetValue(target, value);
					}
					continue;
				}

				PropertyInfo property = (PropertyInfo)members[i];
				object propertyValue;
				if (TryGetInstance(property.PropertyType, out propertyValue))
				{
					property.SetValue(target, propertyValue);
				}
			}
		}

		private static MemberInfo[] GetInjectedMembers(Type type)
		{
			lock (_injectedMembersByType)
			{
				MemberInfo[] members;
				if (_injectedMembersByType.TryGetValue(type, out members))
				{
					return members;
				}

				List<MemberInfo> found = new List<MemberInfo>();
				// Walks every class of the hierarchy, because private members of a base class are
				// only visible on the class that declares them. A base field and a derived
				// property with the same name are both filled.
				for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
				{
					foreach (FieldInfo field in current.GetFields(MEMBER_FLAGS))
					{
						if (field.IsDefined(typeof(InjectAttribute), false))
						{
							found.Add(field);
						}
					}
					foreach (PropertyInfo property in current.GetProperties(MEMBER_FLAGS))
					{
						if (property.IsDefined(typeof(InjectAttribute), false) && property.GetSetMethod(true) != null)
						{
							found.Add(property);
						}
					}
				}

				members = found.ToArray();
				_injectedMembersByType[type] = members;
				return members;
			}
		}
	}
}
