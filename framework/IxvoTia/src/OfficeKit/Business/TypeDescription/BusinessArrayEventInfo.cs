/*
 * Presents one slot of the event arrays on IBusinessEventArrays objects as a reflection EventInfo,
 * identified by an array type and an index. Its add and remove methods are synthetic MethodInfos
 * whose Invoke forwards to AddHandler or RemoveHandler on the target with that type and index.
 * Handlers are declared as EventHandler of EventArgsType but converted to EventHandler of
 * EventArgs before they reach the target. The metadata reports IBusinessEventArrays as the
 * declaring type and no attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
	[SuppressMessage("ReSharper", "ArrangeThisQualifier")]
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	internal sealed class BusinessArrayEventInfo<EventArgsType> : EventInfo where EventArgsType : EventArgs
	{
		/// <summary>
		/// Slot index passed with DelegateArrayType to every AddHandler and RemoveHandler call.
		/// </summary>
		private int DelegateArrayIndex;

		private int DelegateArrayType;

		private MethodInfo MyAddMethod;

		private MethodInfo MyRemoveMethod;

		private string _Name;

		public BusinessArrayEventInfo(string Name, int DelegateArrayType, int DelegateArrayIndex)
		{
			this._Name = Name;
			this.DelegateArrayIndex = DelegateArrayIndex;
			this.DelegateArrayType = DelegateArrayType;
			// The wrappers are bound to this instance, so each synthetic method carries this
			// event's type and index.
			this.MyAddMethod = new BusinessChildEventMethodInfo(this.AddMethodWrapper);
			this.MyRemoveMethod = new BusinessChildEventMethodInfo(this.RemoveMethodWrapper);
		}

		public override MethodInfo GetAddMethod(bool nonPublic)
		{
			return this.MyAddMethod;
		}

		public override MethodInfo GetRemoveMethod(bool nonPublic)
		{
			return this.MyRemoveMethod;
		}

		public override MethodInfo GetRaiseMethod(bool nonPublic)
		{
			// The slot exposes no raise method.
			return null;
		}

		private void AddMethodWrapper(IBusinessEventArrays Target, EventHandler<EventArgs> Handler)
		{
			Target.AddHandler(this.DelegateArrayType, this.DelegateArrayIndex, Handler);
		}

		private void RemoveMethodWrapper(IBusinessEventArrays Target, EventHandler<EventArgs> Handler)
		{
			Target.RemoveHandler(this.DelegateArrayType, this.DelegateArrayIndex, Handler);
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public override string Name
		{
			get
			{
				return this._Name;
			}
		}

		public override EventAttributes Attributes
		{
			get
			{
				return EventAttributes.None;
			}
		}

		public override Type DeclaringType
		{
			get
			{
				// Both DeclaringType and ReflectedType report the interface, because the event
				// lives in the target's arrays rather than on a concrete type.
				return typeof(IBusinessEventArrays);
			}
		}

		public override object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return new object[0];
		}

		public override object[] GetCustomAttributes(bool inherit)
		{
			return new object[0];
		}

		public override bool IsDefined(Type attributeType, bool inherit)
		{
			return false;
		}

		public override Type ReflectedType
		{
			get
			{
				return this.DeclaringType;
			}
		}

		/// <summary>
		/// Shape shared by the add and remove wrappers: the target object and the already converted
		/// handler.
		/// </summary>
		private delegate void EventMethodCall(IBusinessEventArrays Target, EventHandler<EventArgs> Handler);

		private sealed class BusinessChildEventMethodInfo : MethodInfo
		{
			private EventMethodCall method;

			private ParameterInfo[] parameters;

			/// <summary>
			/// Rebinds the handler's target and method as an EventHandler of EventArgs, so the
			/// handler removed later compares equal to the one added. The method must take EventArgs.
			/// </summary>
			private static EventHandler<EventArgs> ToBaseHandler(object handler)
			{
				// A null handler passes through as null, and an EventHandler of EventArgs is
				// returned unchanged. Any other delegate is rebuilt from its target and method,
				// which throws ArgumentException if that method cannot bind to EventArgs. A value
				// that is not a delegate fails the cast.
				Delegate typedHandler = (Delegate)handler;
				if (typedHandler == null || typedHandler is EventHandler<EventArgs>)
				{
					return (EventHandler<EventArgs>)typedHandler;
				}
				return (EventHandler<EventArgs>)Delegate.CreateDelegate(typeof(EventHandler<EventArgs>), typedHandler.Target, typedHandler.Method);
			}

			public BusinessChildEventMethodInfo(EventMethodCall method)
			{
				this.method = method;
				// Declared parameters are the target and an EventHandler of EventArgsType, while
				// Invoke converts the handler to an EventHandler of EventArgs.
				this.parameters = BusinessChildEventMethodInfo.BusinessChildEventParameterInfo.CreateParameterInfos(new Type[]
				{
					typeof(IBusinessEventArrays),
					typeof(EventHandler<EventArgsType>)
				});
			}

			public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture)
			{
				// The target must implement IBusinessEventArrays, and the handler is the first
				// element of the argument array. The binding flags, binder and culture are
				// ignored, and the result is null because the method is void.
				this.method((IBusinessEventArrays)obj, BusinessChildEventMethodInfo.ToBaseHandler(parameters[0]));
				return null;
			}

			public override MethodInfo GetBaseDefinition()
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public override ICustomAttributeProvider ReturnTypeCustomAttributes
			{
				get
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			public override MethodAttributes Attributes
			{
				get
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			public override MethodImplAttributes GetMethodImplementationFlags()
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public override ParameterInfo[] GetParameters()
			{
				// Returns the two declared parameters, so callers see the target type and the
				// typed handler.
				return this.parameters;
			}

			public override RuntimeMethodHandle MethodHandle
			{
				get
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			public override Type DeclaringType
			{
				get
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			public override object[] GetCustomAttributes(Type attributeType, bool inherit)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public override object[] GetCustomAttributes(bool inherit)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public override bool IsDefined(Type attributeType, bool inherit)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public override string Name
			{
				get
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			public override Type ReflectedType
			{
				get
				{
					throw new Exception("The method or operation is not implemented.");
				}
			}

			public override Type ReturnType
			{
				get
				{
					// Reports void to match the add and remove wrappers.
					return typeof(void);
				}
			}

			private sealed class BusinessChildEventParameterInfo : ParameterInfo
			{
				/// <summary>
				/// Positions follow array order, so the two types given by the constructor get
				/// positions 0 and 1.
				/// </summary>
				internal static ParameterInfo[] CreateParameterInfos(Type[] ParameterTypes)
				{
					ParameterInfo[] array = new ParameterInfo[ParameterTypes.Length];
					for (int i = 0; i < ParameterTypes.Length; i++)
					{
						array[i] = new BusinessChildEventMethodInfo.BusinessChildEventParameterInfo(ParameterTypes[i], i);
					}
					return array;
				}

				internal BusinessChildEventParameterInfo(Type ParameterType, int Position)
				{
					// PositionImpl and ClassImpl are the protected ParameterInfo fields behind
					// Position and ParameterType.
					this.PositionImpl = Position;
					this.ClassImpl = ParameterType;
				}
			}
		}
	}
}
