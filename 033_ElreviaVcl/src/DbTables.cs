/*
 * Defines an unsigned auto-increment field type and a connection component that keeps a list of
 * registered clients and drives connect and disconnect for them. Each class has a nested
 * MetaClass: its static constructor builds the singleton Instance and then forces the outer
 * class's static constructor, which in turn forces the Db unit's class constructor.
 * TCustomConnection keeps two lists. FClients holds one TClientEntry per registered client, and
 * FDataSets holds only the clients that are TDataSet instances. Open, Close, the Connected setter,
 * Loaded and Dispose all go through SetConnected. SetConnected calls the Before/After handlers
 * around DoConnect or DoDisconnect and broadcasts the change to clients through SendConnectEvent.
 * Most other members forward to TComponentHelper, TPersistentHelper or TObjectHelper.
 */
namespace Elrevia.Vcl
{
	using System.ComponentModel;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Elrevia.Delphi;
	using Elrevia.Vcl.Units;
	
	[TUnitName("Elrevia.Vcl.Db")]
	public partial class TUnsignedAutoIncField : TLongWordField
	{
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public partial class MetaClass : TLongWordField.MetaClass
		{
			/// <summary>
			/// Records the handle of the instance type and links FClassParent to the TLongWordField
			/// metaclass singleton, so a class-parent walk goes from TUnsignedAutoIncField to
			/// TLongWordField.
			/// </summary>
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(Elrevia.Vcl.TUnsignedAutoIncField).TypeHandle;
				FClassParent = TLongWordField.MetaClass.Instance;
			}
			
			/// <summary>
			/// Instance is assigned before the outer class constructor is forced, so code running
			/// during that initialization already sees a non-null metaclass singleton.
			/// </summary>
			static MetaClass()
			{
				Instance = new TUnsignedAutoIncField.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TUnsignedAutoIncField).TypeHandle);
			}
			
			/// <summary>
			/// Lets code that holds only the metaclass construct a new field owned by AOwner.
			/// </summary>
			public override object CreateInstance(System.ComponentModel.Component AOwner)
			{
				return new TUnsignedAutoIncField(AOwner);
			}
		}
		
		public TUnsignedAutoIncField(System.ComponentModel.Component AOwner) : base(AOwner)
		{
			// This runs after the base constructor, so the field ends with ftAutoInc as its data
			// type whatever the TLongWordField constructor assigned.
			this.SetDataType(TFieldType.ftAutoInc);
		}
		
		/// <summary>
		/// Forcing the Db unit's class constructor ensures unit-level initialization has run before
		/// any instance of this type exists.
		/// </summary>
		static TUnsignedAutoIncField()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
		}
	}
	
	[Elrevia.Delphi.TUnitNameAttribute("Elrevia.Vcl.Db")]
	[System.ComponentModel.Design.Serialization.RootDesignerSerializer("", "", false)]
	public partial class TCustomConnection : System.ComponentModel.Component, System.IDisposable, Elrevia.Vcl.IComponentProtected, Elrevia.Vcl.IPersistentProtected
	{
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public partial class MetaClass : Elrevia.Delphi.TClass
		{
			/// <summary>
			/// Unlike the field metaclass, no FClassParent is set here, because this class derives
			/// directly from Component.
			/// </summary>
			public MetaClass() : base()
			{
				FInstanceTypeHandle = typeof(Elrevia.Vcl.TCustomConnection).TypeHandle;
			}
			
			static MetaClass()
			{
				Instance = new TCustomConnection.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TCustomConnection).TypeHandle);
			}
			
			/// <summary>
			/// Virtual so that metaclasses of subclasses can return their own instance type; this
			/// base version always builds a plain TCustomConnection.
			/// </summary>
			public virtual object CreateInstance(System.ComponentModel.Component AOwner)
			{
				return new TCustomConnection(AOwner);
			}
			
			protected internal virtual void UpdateRegistry(bool Register, [In] System.String ClassID, [In] System.String ProgID)
			{
				TComponentHelper.UpdateRegistry(this, Register, ClassID, ProgID);
			}
		}
		
		/// <summary>
		/// TComponentHelper.Create attaches this component to AOwner before the lists exist.
		/// FClients is created with true as its TObjectList argument and FDataSets with false.
		/// </summary>
		public TCustomConnection(System.ComponentModel.Component AOwner) : base()
		{
			TComponentHelper.Create(this, AOwner);
			FDataSets = new TObjectList(false);
			FClients = new TObjectList(true);
		}
		
		[Elrevia.Delphi.TIdentifierAttribute("Destroy")]
		public virtual void Dispose()
		{
			if (!this.Disposed_)
			{
				base.Dispose();
				this.SetConnected(false);
				// FreeAndNil takes a ref object, so the field is copied into a local, freed, and
				// written back as null.
				object __o1 = FClients;
				SysUtils.FreeAndNil(ref __o1);
				FClients = __o1 as TObjectList;
				object __o2 = FDataSets;
				SysUtils.FreeAndNil(ref __o2);
				FDataSets = __o2 as TObjectList;
				this.Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Empty hooks; subclasses open and close the actual connection here, and SetConnected
		/// decides when they are called.
		/// </summary>
		protected internal virtual void DoConnect()
		{}

		protected internal virtual void DoDisconnect()
		{}

		/// <summary>
		/// The base class always reports false. With that value SetConnected(false) does nothing,
		/// and every SetConnected(true) runs the full connect path. For example, calling Open twice
		/// calls DoConnect twice unless a subclass overrides this method.
		/// </summary>
		protected internal virtual bool GetConnected()
		{
			return false;
		}

		/// <summary>
		/// The cast assumes FDataSets holds only TDataSet objects, which RegisterClient guarantees
		/// by adding only clients of that type.
		/// </summary>
		protected internal virtual TDataSet GetDataSet(int Index)
		{
			return (TDataSet)this.FDataSets.get_Items(Index);
		}

		protected internal virtual int GetDataSetCount()
		{
			return this.FDataSets.Count;
		}

		/// <summary>
		/// Each call appends a new entry without checking for duplicates. Registering the same
		/// dataset twice gives two client entries and two FDataSets items, and each
		/// UnRegisterClient call removes only one client entry. Event defaults to null, in which
		/// case SendConnectEvent skips the handler for that entry.
		/// </summary>
		protected internal virtual void RegisterClient(object Client, [DefaultParameterValue(null)] TConnectChangeEvent Event)
		{
			this.FClients.Add(new TClientEntry(Client, Event));
			if (Client is TDataSet)
			{
				this.FDataSets.Add(Client);
			}
		}

		protected internal virtual void SetConnected(bool Value)
		{
			// While the component is being read from a stream (csReading), a request to connect is
			// only remembered in FStreamedConnected and Loaded acts on it later. A request to
			// disconnect while reading falls through to the normal comparison below.
			if (((int)TComponentHelper.get_ComponentState(this) & (int)TComponentState.csReading) != 0 && Value)
			{
				this.FStreamedConnected = true;
			}
			else if (Value != this.GetConnected())
			{
				// Connect order: BeforeConnect, DoConnect, notify clients, AfterConnect. Clients
				// therefore hear about the connection only after DoConnect has succeeded. If
				// DoConnect throws, no client notification and no AfterConnect occur.
				if (Value)
				{
					if (this.get_BeforeConnect() != null)
					{
						this.get_BeforeConnect()(this);
					}
					this.DoConnect();
					this.SendConnectEvent(true);
					if (this.get_AfterConnect() != null)
					{
						this.get_AfterConnect()(this);
					}
				}
				else
				{
					// Disconnect order is the mirror image: clients are notified before
					// DoDisconnect, so they react while the connection is still open, and
					// AfterDisconnect runs last.
					if (this.get_BeforeDisconnect() != null)
					{
						this.get_BeforeDisconnect()(this);
					}
					this.SendConnectEvent(false);
					this.DoDisconnect();
					if (this.get_AfterDisconnect() != null)
					{
						this.get_AfterDisconnect()(this);
					}
				}
			}
		}

		protected internal void SendConnectEvent(bool Connecting)
		{
			// The count is read once before the loop. An entry can trigger both its own
			// ConnectChangeEvent and, if the client is a TDataSet, a deConnectChange DataEvent
			// that carries Connecting as its info.
			int count = this.FClients.Count;
			for (int i = 0; i < count; i++)
			{
				TClientEntry entry = (TClientEntry)this.FClients.get_Items(i);
				if (entry.get_ConnectChangeEvent() != null)
				{
					entry.get_ConnectChangeEvent()(this, Connecting);
				}
				if (entry.Client is TDataSet)
				{
					((TDataSet)entry.Client).DataEvent(TDataEvent.deConnectChange, Connecting);
				}
			}
		}

		/// <summary>
		/// Loaded reads the flag that SetConnected sets during streaming. This property exposes
		/// that flag so subclasses can inspect or reset it.
		/// </summary>
		protected internal bool StreamedConnected
		{
			get
			{
				return this.FStreamedConnected;
			}
			set
			{
				this.FStreamedConnected = value;
			}
		}

		/// <summary>
		/// The dataset is dropped from FDataSets first. The scan then runs from the end, so with
		/// duplicate registrations the most recently added entry for Client is removed. Exactly one
		/// matching entry is deleted and freed; the break stops the scan.
		/// </summary>
		protected internal virtual void UnRegisterClient(object Client)
		{
			if (Client is TDataSet)
			{
				this.FDataSets.Remove(Client);
			}
			for (int i = this.FClients.Count - 1; i >= 0; i--)
			{
				TClientEntry entry = (TClientEntry)this.FClients.get_Items(i);
				if (object.ReferenceEquals(Client, entry.Client))
				{
					this.FClients.Delete(i);
					object __o = entry;
					SysUtils.FreeAndNil(ref __o);
					entry = __o as TClientEntry;
					break;
				}
			}
		}
		
		/// <summary>
		/// Hidden from the property browser; reading calls the virtual GetConnected and writing
		/// goes through SetConnected with its streaming and event rules.
		/// </summary>
		[Browsable(false)]
		public bool Connected
		{
			get
			{
				return this.GetConnected();
			}
			
			set
			{
				this.SetConnected(value);
			}
		}
		
		[Browsable(false)]
		public int DataSetCount
		{
			get
			{
				return this.GetDataSetCount();
			}
		}

		public void Open()
		{
			this.SetConnected(true);
		}

		public void Close()
		{
			this.SetConnected(false);
		}

		/// <summary>
		/// Exposed under the indexer name DataSets; it reads from FDataSets in registration order.
		/// </summary>
		[Browsable(false)]
		[IndexerName("DataSets")]
		public TDataSet this[int Index]
		{
			get
			{
				return this.GetDataSet(Index);
			}
		}
		
		#region Event AfterConnect
		/// <summary>
		/// Each of these events holds a single handler. Adding stores the new handler in place of
		/// the old one instead of combining them, and removing clears the slot only when the given
		/// delegate equals the current one. For example, add A then add B leaves only B, and
		/// removing A afterwards changes nothing.
		/// </summary>
		[Browsable(false)]
		public event TNotifyEvent AfterConnect
		{
			// Synchronized makes the accessor lock on the instance, so add, remove and the get/set
			// methods do not interleave on the same connection.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_AfterConnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (this.get_AfterConnect() == value)
				{
					this.set_AfterConnect(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_AfterConnect()
		{
			return FAfterConnect;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_AfterConnect(TNotifyEvent Value)
		{
			FAfterConnect = Value;
		}
		#endregion
		
		#region Event BeforeConnect
		[Browsable(false)]
		public event TNotifyEvent BeforeConnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_BeforeConnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (this.get_BeforeConnect() == value)
				{
					this.set_BeforeConnect(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_BeforeConnect()
		{
			return FBeforeConnect;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_BeforeConnect(TNotifyEvent Value)
		{
			FBeforeConnect = Value;
		}
		#endregion
		
		[Browsable(false)]
		public bool LoginPrompt
		{
			get
			{
				return FLoginPrompt;
			}
			set
			{
				FLoginPrompt = value;
			}
		}
		
		#region Event AfterDisconnect
		[Browsable(false)]
		public event TNotifyEvent AfterDisconnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_AfterDisconnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (this.get_AfterDisconnect() == value)
				{
					this.set_AfterDisconnect(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_AfterDisconnect()
		{
			return FAfterDisconnect;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_AfterDisconnect(TNotifyEvent Value)
		{
			FAfterDisconnect = Value;
		}
		#endregion
		
		#region Event BeforeDisconnect
		[Browsable(false)]
		public event TNotifyEvent BeforeDisconnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_BeforeDisconnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (this.get_BeforeDisconnect() == value)
				{
					this.set_BeforeDisconnect(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TNotifyEvent get_BeforeDisconnect()
		{
			return FBeforeDisconnect;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_BeforeDisconnect(TNotifyEvent Value)
		{
			FBeforeDisconnect = Value;
		}
		#endregion
		
		#region Event OnLogin
		/// <summary>
		/// OnLogin follows the same single-handler rule as the connect events.
		/// </summary>
		[Browsable(false)]
		public event TLoginEvent OnLogin
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_OnLogin(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (this.get_OnLogin() == value)
				{
					this.set_OnLogin(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TLoginEvent get_OnLogin()
		{
			return FOnLogin;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnLogin(TLoginEvent Value)
		{
			FOnLogin = Value;
		}
		#endregion

		/// <summary>
		/// The base component loading runs first, and the connect recorded during streaming is
		/// applied afterwards. A failure to connect is rethrown at run time. At design time it is
		/// reported and swallowed, so that loading a form in the designer does not abort.
		/// </summary>
		protected internal virtual void Loaded()
		{
			TComponentHelper.Loaded(this);
			try
			{
				if (this.FStreamedConnected)
				{
					this.SetConnected(true);
				}
			}
			catch (System.Exception __unhandledException1)
			{
				// A non-Exception throw arrives wrapped in RuntimeWrappedException. The wrapped
				// object is unwrapped, so ExceptObject returns what was actually thrown.
				object E = __unhandledException1 is RuntimeWrappedException ? ((RuntimeWrappedException)__unhandledException1).WrappedException : __unhandledException1;
				Elrevia.Delphi.Units.System.CurrentExceptObject = E;
				// Reporting prefers the global ApplicationHandleException hook and falls back to
				// ShowException with no parent window when no hook is assigned.
				if (((int)TComponentHelper.get_ComponentState(this) & (int)TComponentState.csDesigning) != 0)
				{
					if (Elrevia.Vcl.Units.Classes.ApplicationHandleException != null)
					{
						Elrevia.Vcl.Units.Classes.ApplicationHandleException(Elrevia.Delphi.Units.System.ExceptObject());
					}
					else
					{
						SysUtils.ShowException(Elrevia.Delphi.Units.System.ExceptObject(), System.IntPtr.Zero);
					}
				}
				else
				{
					throw;
				}
				// The current exception object is cleared only on the swallowed design-time path;
				// the rethrow leaves it set.
				Elrevia.Delphi.Units.System.CurrentExceptObject = null;
			}
		}

		/// <summary>
		/// Explicit interface members such as this one let the helper classes reach protected
		/// virtual methods, and dispatch to the virtual method so overrides in subclasses are
		/// honoured.
		/// </summary>
		void Elrevia.Vcl.IComponentProtected.Loaded()
		{
			this.Loaded();
		}

		/// <summary>
		/// Name, Tag and the related accessors keep their state in TComponentHelper rather than in
		/// fields of this class.
		/// </summary>
		[return: TComponentName]
		protected internal System.String GetName()
		{
			return TComponentHelper.GetName(this);
		}

		[SpecialName]
		[return: TComponentName]
		public System.String get_Name()
		{
			return this.GetName();
		}

		protected internal virtual void SetName([In] [TComponentName] System.String NewName)
		{
			TComponentHelper.SetName(this, NewName);
		}

		void Elrevia.Vcl.IComponentProtected.SetName(System.String NewName)
		{
			this.SetName(NewName);
		}

		[SpecialName]
		public void set_Name([In] [TComponentName] System.String NewName)
		{
			this.SetName(NewName);
		}

		/// <summary>
		/// Tells the streaming system whether Name should be written; the decision is made by
		/// TComponentHelper.
		/// </summary>
		public System.Boolean stored_Name()
		{
			return TComponentHelper.stored_Name(this);
		}

		[return: Variant]
		protected internal System.Object GetTag()
		{
			return TComponentHelper.GetTag(this);
		}

		/// <summary>
		/// Tag is marked Variant, so any object value is accepted and passed unchanged to
		/// TComponentHelper.SetTag.
		/// </summary>
		[Variant]
		[Browsable(true)]
		public System.Object Tag
		{
			[return: Variant]
			get
			{
				return this.GetTag();
			}
			[param: Variant]
			set
			{
				this.SetTag(value);
			}
		}

		protected internal void SetTag([Variant] System.Object Value)
		{
			TComponentHelper.SetTag(this, Value);
		}

		protected internal void ChangeName([In] [TComponentName] System.String NewName)
		{
			TComponentHelper.ChangeName(this, NewName);
		}

		/// <summary>
		/// Persistence hooks (DefineProperties, ReadState, WriteState) and the child-enumeration
		/// hooks forward to TComponentHelper, which calls back through the protected interfaces.
		/// </summary>
		protected internal virtual void DefineProperties(Elrevia.Vcl.TFiler Filer)
		{
			TComponentHelper.DefineProperties(this, Filer);
		}

		void Elrevia.Vcl.IPersistentProtected.DefineProperties(Elrevia.Vcl.TFiler Filer)
		{
			this.DefineProperties(Filer);
		}

		protected internal virtual void GetChildren(Elrevia.Vcl.TGetChildProc Proc, System.ComponentModel.Component Root)
		{
			TComponentHelper.GetChildren(this, Proc, Root);
		}

		void Elrevia.Vcl.IComponentProtected.GetChildren(Elrevia.Vcl.TGetChildProc Proc, System.ComponentModel.Component Root)
		{
			this.GetChildren(Proc, Root);
		}

		protected internal virtual System.ComponentModel.Component GetChildOwner()
		{
			return TComponentHelper.GetChildOwner(this);
		}

		System.ComponentModel.Component Elrevia.Vcl.IComponentProtected.GetChildOwner()
		{
			return this.GetChildOwner();
		}

		protected internal virtual System.ComponentModel.Component GetChildParent()
		{
			return TComponentHelper.GetChildParent(this);
		}

		System.ComponentModel.Component Elrevia.Vcl.IComponentProtected.GetChildParent()
		{
			return this.GetChildParent();
		}

		protected internal virtual System.MarshalByRefObject GetOwner()
		{
			return TComponentHelper.GetOwner(this);
		}

		System.MarshalByRefObject Elrevia.Vcl.IPersistentProtected.GetOwner()
		{
			return this.GetOwner();
		}

		protected internal TComponentSite GetSiteObject()
		{
			return TComponentHelper.GetSiteObject(this);
		}

		protected internal void HandleDisposed(System.Object Sender, System.EventArgs Args)
		{
			TComponentHelper.HandleDisposed(this, Sender, Args);
		}

		protected internal virtual void Notification(System.ComponentModel.Component AComponent, Elrevia.Vcl.TOperation Operation)
		{
			TComponentHelper.Notification(this, AComponent, Operation);
		}

		void Elrevia.Vcl.IComponentProtected.Notification(System.ComponentModel.Component AComponent, Elrevia.Vcl.TOperation Operation)
		{
			this.Notification(AComponent, Operation);
		}

		protected internal virtual void PaletteCreated()
		{
			TComponentHelper.PaletteCreated(this);
		}

		void Elrevia.Vcl.IComponentProtected.PaletteCreated()
		{
			this.PaletteCreated();
		}

		protected internal virtual void ReadState(Elrevia.Vcl.TReader Reader)
		{
			TComponentHelper.ReadState(this, Reader);
		}

		void Elrevia.Vcl.IComponentProtected.ReadState(Elrevia.Vcl.TReader Reader)
		{
			this.ReadState(Reader);
		}

		/// <summary>
		/// These setters change component state flags through TComponentHelper. SetDesigning passes
		/// SetChildren on to the helper, and that argument defaults to true.
		/// </summary>
		protected internal void SetAncestor(System.Boolean Value)
		{
			TComponentHelper.SetAncestor(this, Value);
		}

		protected internal void SetDesigning(System.Boolean Value, [DefaultParameterValue(true)] System.Boolean SetChildren)
		{
			TComponentHelper.SetDesigning(this, Value, SetChildren);
		}

		protected internal void SetInline(System.Boolean Value)
		{
			TComponentHelper.SetInline(this, Value);
		}

		protected internal void SetDesignInstance(System.Boolean Value)
		{
			TComponentHelper.SetDesignInstance(this, Value);
		}

		protected internal virtual void SetChildOrder(System.ComponentModel.Component Child, System.Int32 Order)
		{
			TComponentHelper.SetChildOrder(this, Child, Order);
		}

		void Elrevia.Vcl.IComponentProtected.SetChildOrder(System.ComponentModel.Component Child, System.Int32 Order)
		{
			this.SetChildOrder(Child, Order);
		}

		protected internal virtual void Updating()
		{
			TComponentHelper.Updating(this);
		}

		void Elrevia.Vcl.IComponentProtected.Updating()
		{
			this.Updating();
		}

		protected internal virtual void Updated()
		{
			TComponentHelper.Updated(this);
		}

		void Elrevia.Vcl.IComponentProtected.Updated()
		{
			this.Updated();
		}

		protected internal virtual void ValidateRename(System.ComponentModel.Component AComponent, [In] System.String CurName, [In] System.String NewName)
		{
			TComponentHelper.ValidateRename(this, AComponent, CurName, NewName);
		}

		void Elrevia.Vcl.IComponentProtected.ValidateRename(System.ComponentModel.Component AComponent, System.String CurName, System.String NewName)
		{
			this.ValidateRename(AComponent, CurName, NewName);
		}

		protected internal virtual void ValidateContainer(System.ComponentModel.Component AComponent)
		{
			TComponentHelper.ValidateContainer(this, AComponent);
		}

		void Elrevia.Vcl.IComponentProtected.ValidateContainer(System.ComponentModel.Component AComponent)
		{
			this.ValidateContainer(AComponent);
		}

		protected internal virtual void ValidateInsert(System.ComponentModel.Component AComponent)
		{
			TComponentHelper.ValidateInsert(this, AComponent);
		}

		void Elrevia.Vcl.IComponentProtected.ValidateInsert(System.ComponentModel.Component AComponent)
		{
			this.ValidateInsert(AComponent);
		}

		protected internal virtual void WriteState(Elrevia.Vcl.TWriter Writer)
		{
			TComponentHelper.WriteState(this, Writer);
		}

		void Elrevia.Vcl.IComponentProtected.WriteState(Elrevia.Vcl.TWriter Writer)
		{
			this.WriteState(Writer);
		}

		/// <summary>
		/// The public component API from here to AssignTo forwards each call to TComponentHelper
		/// with this instance as the target.
		/// </summary>
		public void DestroyComponents()
		{
			TComponentHelper.DestroyComponents(this);
		}

		public void Destroying()
		{
			TComponentHelper.Destroying(this);
		}

		public virtual System.Boolean ExecuteAction(Elrevia.Vcl.TBasicAction Action)
		{
			return TComponentHelper.ExecuteAction(this, Action);
		}

		public System.ComponentModel.Component FindComponent([In] System.String AName)
		{
			return TComponentHelper.FindComponent(this, AName);
		}

		public void FreeNotification(System.ComponentModel.Component AComponent)
		{
			TComponentHelper.FreeNotification(this, AComponent);
		}

		public void RemoveFreeNotification(System.ComponentModel.Component AComponent)
		{
			TComponentHelper.RemoveFreeNotification(this, AComponent);
		}

		public Elrevia.Vcl.TComponentEnumerator GetEnumerator()
		{
			return TComponentHelper.GetEnumerator(this);
		}

		public virtual System.ComponentModel.Component GetParentComponent()
		{
			return TComponentHelper.GetParentComponent(this);
		}

		public virtual System.String GetNamePath()
		{
			return TComponentHelper.GetNamePath(this);
		}

		public virtual System.Boolean HasParent()
		{
			return TComponentHelper.HasParent(this);
		}

		public void InsertComponent(System.ComponentModel.Component AComponent)
		{
			TComponentHelper.InsertComponent(this, AComponent);
		}

		public void RemoveComponent(System.ComponentModel.Component AComponent)
		{
			TComponentHelper.RemoveComponent(this, AComponent);
		}

		public virtual void SetParentComponent(System.ComponentModel.Component Value)
		{
			TComponentHelper.SetParentComponent(this, Value);
		}

		public void SetSubComponent(System.Boolean IsSubComponent)
		{
			TComponentHelper.SetSubComponent(this, IsSubComponent);
		}

		public virtual System.Boolean UpdateAction(Elrevia.Vcl.TBasicAction Action)
		{
			return TComponentHelper.UpdateAction(this, Action);
		}

		public System.Boolean IsImplementorOf([In] [Elrevia.Delphi.IInterface] System.Object I)
		{
			return TComponentHelper.IsImplementorOf(this, I);
		}

		public System.Boolean ReferenceInterface([In] [Elrevia.Delphi.IInterface] System.Object I, Elrevia.Vcl.TOperation Operation)
		{
			return TComponentHelper.ReferenceInterface(this, I, Operation);
		}

		/// <summary>
		/// The static helpers act on any Component passed in, not on this connection.
		/// </summary>
		public static void ChangeComponentName(System.ComponentModel.Component Instance, [In] System.String NewName)
		{
			TComponentHelper.ChangeComponentName(Instance, NewName);
		}

		public static void SetComponentParent(System.ComponentModel.Component Instance, System.ComponentModel.Component Parent)
		{
			TComponentHelper.SetComponentParent(Instance, Parent);
		}

		/// <summary>
		/// Assign and AssignTo delegate to TPersistentHelper; subclasses override AssignTo to
		/// support copying into other types.
		/// </summary>
		protected internal virtual void AssignTo(System.MarshalByRefObject Dest)
		{
			TPersistentHelper.AssignTo(this, Dest);
		}

		void Elrevia.Vcl.IPersistentProtected.AssignTo(System.MarshalByRefObject Dest)
		{
			this.AssignTo(Dest);
		}

		public virtual void Assign(System.MarshalByRefObject Source)
		{
			TPersistentHelper.Assign(this, Source);
		}

		public virtual Elrevia.Vcl.IDesignerNotify GetRootDesigner()
		{
			return TPersistentHelper.GetRootDesigner(this);
		}

		/// <summary>
		/// Free and the class-level queries below forward to TObjectHelper.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasTypeAttribute(typeof(Elrevia.Delphi.TClass))]
		public Elrevia.Delphi.TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// Class methods receive the metaclass explicitly as Self, because C# has no implicit class
		/// reference for static members.
		/// </summary>
		[Elrevia.Delphi.TMethodAttribute(4u)]
		public static System.String ClassName(TCustomConnection.MetaClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[Elrevia.Delphi.TMethodAttribute(4u)]
		public static System.Boolean ClassNameIs(TCustomConnection.MetaClass Self, [In] System.String Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[Elrevia.Delphi.TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(Elrevia.Delphi.TClass))]
		public static Elrevia.Delphi.TClass ClassParent(TCustomConnection.MetaClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[Elrevia.Delphi.TMethodAttribute(4u)]
		public static System.Type ClassInfo(TCustomConnection.MetaClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[Elrevia.Delphi.TMethodAttribute(4u)]
		public static System.Boolean InheritsFrom(TCustomConnection.MetaClass Self, Elrevia.Delphi.TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[Elrevia.Delphi.TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(TCustomConnection.MetaClass Self, [In] System.String AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[Elrevia.Delphi.TMethodAttribute(4u)]
		public static System.String MethodName(TCustomConnection.MetaClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public System.Object FieldAddress([In] System.String AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		/// <summary>
		/// Message is passed by reference, so the handler TObjectHelper finds can change it before
		/// the call returns.
		/// </summary>
		public void Dispatch(ref System.Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		/// <summary>
		/// Same unit-initialization guarantee as the field class: the Db unit's class constructor
		/// runs before any connection is created.
		/// </summary>
		static TCustomConnection()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
		}
	}
}
