// Stand-in for the host's Delphi runtime library, Classes unit (namespace Elrevia.Vcl): the component and persistent
// helpers, the protected-member interfaces, lists, string lists, collections, streams, filer, reader and writer,
// as 033 (Elrevia.Vcl) calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;

namespace Elrevia.Vcl
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TComponentNameAttribute : Attribute { }

    [Flags]
    public enum TComponentState { csLoading = 1, csReading = 2, csWriting = 4, csDestroying = 8, csDesigning = 16, csAncestor = 32, csUpdating = 64, csFixups = 128, csFreeNotification = 256, csInline = 512, csDesignInstance = 1024 }

    public enum TOperation { opInsert, opRemove }

    public delegate void TNotifyEvent(object Sender);
    public delegate void TGetChildProc(Component Child);
    public delegate void TReaderProc(TReader Reader);
    public delegate void TWriterProc(TWriter Writer);

    public class EListError : Exception
    {
        public EListError(string Message) : base(Message) { }
    }

    public class EConvertError : Exception
    {
        public EConvertError(string Message) : base(Message) { }
    }

    /// <summary>Notified by a designer root of changes (no designer in this stand-in).</summary>
    public interface IDesignerNotify
    {
        void Modified();
    }

    public interface IComponentProtected
    {
        void GetChildren(TGetChildProc Proc, Component Root);
        Component GetChildOwner();
        Component GetChildParent();
        void Loaded();
        void Notification(Component AComponent, TOperation Operation);
        void PaletteCreated();
        void ReadState(TReader Reader);
        void SetChildOrder(Component Child, int Order);
        void SetName(string NewName);
        void Updated();
        void Updating();
        void ValidateContainer(Component AComponent);
        void ValidateInsert(Component AComponent);
        void ValidateRename(Component AComponent, string CurName, string NewName);
        void WriteState(TWriter Writer);
    }

    public interface __n9de0807717f490d4afbefe37
    {
        void GetChildren(TGetChildProc Proc, Component Root);
        Component GetChildOwner();
        Component GetChildParent();
        void Loaded();
        void Notification(Component AComponent, TOperation Operation);
        void PaletteCreated();
        void ReadState(TReader Reader);
        void SetChildOrder(Component Child, int Order);
        void SetName(string NewName);
        void Updated();
        void Updating();
        void ValidateContainer(Component AComponent);
        void ValidateInsert(Component AComponent);
        void ValidateRename(Component AComponent, string CurName, string NewName);
        void WriteState(TWriter Writer);
    }

    public interface IPersistentProtected
    {
        void AssignTo(MarshalByRefObject Dest);
        void DefineProperties(TFiler Filer);
        MarshalByRefObject GetOwner();
    }

    public interface __neb70b04d85fa9a24b0641a1a
    {
        void AssignTo(MarshalByRefObject Dest);
        void DefineProperties(TFiler Filer);
        MarshalByRefObject GetOwner();
    }

    public interface IPersistentInternals
    {
        void AssignTo(MarshalByRefObject Dest);
        void DefineProperties(TFiler Filer);
        MarshalByRefObject GetOwner();
    }

    /// <summary>TPersistent: copies itself from another persistent object.</summary>
    public class TPersistent : MarshalByRefObject, IPersistentProtected
    {
        public virtual void Assign(MarshalByRefObject Source)
        {
            TPersistentHelper.Assign(this, Source);
        }

        protected internal virtual void AssignTo(MarshalByRefObject Dest)
        {
            TPersistentHelper.AssignTo(this, Dest);
        }

        protected internal virtual void DefineProperties(TFiler Filer) { }

        protected internal virtual MarshalByRefObject GetOwner() { return null; }

        public virtual string GetNamePath() { return GetType().Name; }

        public TClass ClassType() { return TObjectHelper.ClassType(this); }

        void IPersistentProtected.AssignTo(MarshalByRefObject Dest) { AssignTo(Dest); }
        void IPersistentProtected.DefineProperties(TFiler Filer) { DefineProperties(Filer); }
        MarshalByRefObject IPersistentProtected.GetOwner() { return GetOwner(); }
    }

    /// <summary>The TPersistent members on objects that are not TPersistent descendants.</summary>
    public static class TPersistentHelper
    {
        /// <summary>Source assigns itself to Self where it knows how; else the copy is refused.</summary>
        public static void Assign(MarshalByRefObject Self, MarshalByRefObject Source)
        {
            if (Source is IPersistentProtected)
                ((IPersistentProtected) Source).AssignTo(Self);
            else if (Source is __neb70b04d85fa9a24b0641a1a)
                ((__neb70b04d85fa9a24b0641a1a) Source).AssignTo(Self);
            else if (Source is IPersistentInternals)
                ((IPersistentInternals) Source).AssignTo(Self);
            else
                AssignTo(Source, Self);
        }

        public static void AssignTo(MarshalByRefObject Self, MarshalByRefObject Dest)
        {
            string SourceName = Self == null ? "nil" : Self.GetType().Name;
            throw new EConvertError(string.Format("Cannot assign a {0} to a {1}", SourceName, Dest == null ? "nil" : Dest.GetType().Name));
        }

        public static IDesignerNotify GetRootDesigner(MarshalByRefObject Self)
        {
            return null;
        }

        public static void Create(MarshalByRefObject Self) { }

        public static void DefineProperties(MarshalByRefObject Self, TFiler Filer) { }

        public static MarshalByRefObject GetOwner(MarshalByRefObject Self) { return null; }

        /// <summary>The owner's name path, then the class name.</summary>
        public static string GetNamePath(MarshalByRefObject Self)
        {
            return Self.GetType().Name;
        }
    }

    public class TComponentSite : ISite
    {
        public TComponentSite(Component AComponent) { Component = AComponent; }
        public IComponent Component { get; private set; }
        public IContainer Container { get { return null; } }
        public bool DesignMode { get { return false; } }
        public string Name { get; set; }
        public object GetService(Type serviceType) { return null; }
    }

    public class TComponentEnumerator
    {
        readonly Component FComponent;
        int FIndex = -1;

        public TComponentEnumerator(Component AComponent) { FComponent = AComponent; }
        public Component Current { get { return TComponentHelper.Components(FComponent)[FIndex]; } }
        public bool MoveNext() { FIndex++; return FIndex < TComponentHelper.Components(FComponent).Count; }
    }

    /// <summary>
    /// The TComponent members on System.ComponentModel.Component: owner and owned components, name, tag, state and
    /// free notifications, kept per component.
    /// </summary>
    public static class TComponentHelper
    {
        sealed class TComponentData
        {
            public Component Owner;
            public string Name = "";
            public object Tag;
            public TComponentState State;
            public readonly List<Component> Components = new List<Component>();
            public readonly List<Component> FreeNotifies = new List<Component>();
            public Component Parent;
        }

        static readonly ConditionalWeakTable<Component, TComponentData> Data = new ConditionalWeakTable<Component, TComponentData>();

        static TComponentData Of(Component Self) { return Data.GetOrCreateValue(Self); }

        internal static List<Component> Components(Component Self) { return Of(Self).Components; }

        /// <summary>The constructor part: AOwner takes Self among its components.</summary>
        public static void Create(Component Self, Component AOwner)
        {
            Self.Disposed += (Sender, Args) => HandleDisposed(Self, Sender, Args);
            if (AOwner != null)
                InsertComponent(AOwner, Self);
        }

        public static TComponentState get_ComponentState(Component Self) { return Of(Self).State; }

        public static Component get_Owner(Component Self) { return Of(Self).Owner; }

        public static MarshalByRefObject GetOwner(Component Self) { return Of(Self).Owner; }

        public static string GetName(Component Self) { return Of(Self).Name; }

        public static void SetName(Component Self, string NewName)
        {
            TComponentData D = Of(Self);
            if (D.Name == NewName)
                return;
            if (D.Owner != null)
                ValidateRename(D.Owner, Self, D.Name, NewName);
            ChangeName(Self, NewName);
        }

        public static void ChangeName(Component Self, string NewName) { Of(Self).Name = NewName ?? ""; }

        public static void ChangeComponentName(Component Instance, string NewName) { ChangeName(Instance, NewName); }

        public static bool stored_Name(Component Self) { return Of(Self).Owner == null; }

        public static object GetTag(Component Self) { return Of(Self).Tag; }

        public static void SetTag(Component Self, object Value) { Of(Self).Tag = Value; }

        public static string GetNamePath(Component Self) { return Of(Self).Name; }

        public static void InsertComponent(Component Self, Component AComponent)
        {
            ValidateContainer(AComponent, Self);
            TComponentData Child = Of(AComponent);
            if (Child.Owner != null)
                RemoveComponent(Child.Owner, AComponent);
            ValidateInsert(Self, AComponent);
            Of(Self).Components.Add(AComponent);
            Child.Owner = Self;
            Notify(Self, AComponent, TOperation.opInsert);
        }

        public static void RemoveComponent(Component Self, Component AComponent)
        {
            Notify(Self, AComponent, TOperation.opRemove);
            Of(Self).Components.Remove(AComponent);
            Of(AComponent).Owner = null;
        }

        public static void DestroyComponents(Component Self)
        {
            List<Component> List = Of(Self).Components;
            while (List.Count > 0)
            {
                Component Child = List[List.Count - 1];
                RemoveComponent(Self, Child);
                Child.Dispose();
            }
        }

        public static void Destroying(Component Self) { Of(Self).State |= TComponentState.csDestroying; }

        public static Component FindComponent(Component Self, string AName)
        {
            if (string.IsNullOrEmpty(AName))
                return null;
            foreach (Component C in Of(Self).Components)
                if (string.Equals(Of(C).Name, AName, StringComparison.OrdinalIgnoreCase))
                    return C;
            return null;
        }

        public static TComponentEnumerator GetEnumerator(Component Self) { return new TComponentEnumerator(Self); }

        /// <summary>AComponent is told when Self goes away (and Self when AComponent does).</summary>
        public static void FreeNotification(Component Self, Component AComponent)
        {
            if (AComponent == null || AComponent == Self)
                return;
            if (!Of(Self).FreeNotifies.Contains(AComponent))
                Of(Self).FreeNotifies.Add(AComponent);
            if (!Of(AComponent).FreeNotifies.Contains(Self))
                Of(AComponent).FreeNotifies.Add(Self);
            Of(Self).State |= TComponentState.csFreeNotification;
        }

        public static void RemoveFreeNotification(Component Self, Component AComponent)
        {
            Of(Self).FreeNotifies.Remove(AComponent);
            Of(AComponent).FreeNotifies.Remove(Self);
        }

        /// <summary>The default Notification: a component being removed is dropped from the free notifications.</summary>
        public static void Notification(Component Self, Component AComponent, TOperation Operation)
        {
            if (Operation == TOperation.opRemove && AComponent != null)
                Of(Self).FreeNotifies.Remove(AComponent);
            foreach (Component C in Of(Self).Components.ToArray())
                CallNotification(C, AComponent, Operation);
        }

        static void Notify(Component Owner, Component AComponent, TOperation Operation)
        {
            CallNotification(Owner, AComponent, Operation);
        }

        static void CallNotification(Component Target, Component AComponent, TOperation Operation)
        {
            if (Target is IComponentProtected)
                ((IComponentProtected) Target).Notification(AComponent, Operation);
            else if (Target is __n9de0807717f490d4afbefe37)
                ((__n9de0807717f490d4afbefe37) Target).Notification(AComponent, Operation);
            else
                Notification(Target, AComponent, Operation);
        }

        /// <summary>Self is going: its owner and the components it told are notified.</summary>
        public static void HandleDisposed(Component Self, object Sender, EventArgs Args)
        {
            TComponentData D = Of(Self);
            D.State |= TComponentState.csDestroying;
            foreach (Component C in D.FreeNotifies.ToArray())
            {
                Of(C).FreeNotifies.Remove(Self);
                CallNotification(C, Self, TOperation.opRemove);
            }
            D.FreeNotifies.Clear();
            if (D.Owner != null)
                RemoveComponent(D.Owner, Self);
            DestroyComponents(Self);
        }

        public static void Loaded(Component Self) { Of(Self).State &= ~TComponentState.csLoading; }

        public static void Updating(Component Self) { Of(Self).State |= TComponentState.csUpdating; }

        public static void Updated(Component Self) { Of(Self).State &= ~TComponentState.csUpdating; }

        public static void SetDesigning(Component Self, bool Value, bool SetChildren)
        {
            if (Value)
                Of(Self).State |= TComponentState.csDesigning;
            else
                Of(Self).State &= ~TComponentState.csDesigning;
            if (SetChildren)
                foreach (Component C in Of(Self).Components)
                    SetDesigning(C, Value, true);
        }

        public static void SetAncestor(Component Self, bool Value) { SetFlag(Self, TComponentState.csAncestor, Value); }

        public static void SetInline(Component Self, bool Value) { SetFlag(Self, TComponentState.csInline, Value); }

        public static void SetDesignInstance(Component Self, bool Value) { SetFlag(Self, TComponentState.csDesignInstance, Value); }

        public static void SetSubComponent(Component Self, bool IsSubComponent) { }

        static void SetFlag(Component Self, TComponentState Flag, bool Value)
        {
            if (Value)
                Of(Self).State |= Flag;
            else
                Of(Self).State &= ~Flag;
        }

        public static void ValidateRename(Component Self, Component AComponent, string CurName, string NewName)
        {
            if (AComponent != null && !string.IsNullOrEmpty(NewName) && !string.Equals(CurName, NewName, StringComparison.OrdinalIgnoreCase))
            {
                Component Found = FindComponent(Self, NewName);
                if (Found != null && Found != AComponent)
                    throw new EComponentError(string.Format("A component named {0} already exists", NewName));
            }
        }

        public static void ValidateContainer(Component Self, Component AComponent) { }

        public static void ValidateInsert(Component Self, Component AComponent) { }

        public static bool HasParent(Component Self) { return false; }

        public static Component GetParentComponent(Component Self) { return Of(Self).Parent; }

        public static void SetParentComponent(Component Self, Component Value) { Of(Self).Parent = Value; }

        public static void SetComponentParent(Component Instance, Component Parent) { SetParentComponent(Instance, Parent); }

        public static Component GetChildOwner(Component Self) { return null; }

        public static Component GetChildParent(Component Self) { return Self; }

        /// <summary>Hands Proc each owned component that Root owns.</summary>
        public static void GetChildren(Component Self, TGetChildProc Proc, Component Root)
        {
            foreach (Component C in Of(Self).Components.ToArray())
                if (Of(C).Owner == Root)
                    Proc(C);
        }

        public static void SetChildOrder(Component Self, Component Child, int Order)
        {
            List<Component> List = Of(Self).Components;
            if (List.Remove(Child))
                List.Insert(Math.Max(0, Math.Min(Order, List.Count)), Child);
        }

        public static TComponentSite GetSiteObject(Component Self) { return Self.Site as TComponentSite; }

        public static void PaletteCreated(Component Self) { }

        public static void DefineProperties(Component Self, TFiler Filer) { }

        public static void ReadState(Component Self, TReader Reader)
        {
            Of(Self).State |= TComponentState.csReading;
            try
            {
                Reader.ReadProperties(Self);
            }
            finally
            {
                Of(Self).State &= ~TComponentState.csReading;
            }
        }

        public static void WriteState(Component Self, TWriter Writer)
        {
            Of(Self).State |= TComponentState.csWriting;
            try
            {
                Writer.WriteProperties(Self);
            }
            finally
            {
                Of(Self).State &= ~TComponentState.csWriting;
            }
        }

        public static bool ExecuteAction(Component Self, TBasicAction Action) { return Action != null && Action.HandlesTarget(Self) && Action.Execute(); }

        public static bool UpdateAction(Component Self, TBasicAction Action) { return Action != null && Action.HandlesTarget(Self) && Action.Update(); }

        public static bool IsImplementorOf(Component Self, object I) { return I != null && I == (object) Self; }

        public static bool ReferenceInterface(Component Self, object I, TOperation Operation)
        {
            Component C = I as Component;
            if (C == null)
                return false;
            if (Operation == TOperation.opInsert)
                FreeNotification(C, Self);
            else
                RemoveFreeNotification(C, Self);
            return true;
        }

        public static void UpdateRegistry(TClass Self, bool Register, string ClassID, string ProgID) { }
    }

    public class EComponentError : Exception
    {
        public EComponentError(string Message) : base(Message) { }
    }

    /// <summary>An action that a component can execute or update.</summary>
    public class TBasicAction : Component
    {
        public event TNotifyEvent OnExecute;
        public event TNotifyEvent OnUpdate;
        public virtual bool HandlesTarget(object Target) { return true; }
        public virtual void ExecuteTarget(object Target) { Execute(); }
        public virtual void UpdateTarget(object Target) { Update(); }
        public virtual bool Execute()
        {
            if (OnExecute == null)
                return false;
            OnExecute(this);
            return true;
        }
        public virtual bool Update()
        {
            if (OnUpdate == null)
                return false;
            OnUpdate(this);
            return true;
        }
    }

    /// <summary>TList: an ordered list of references.</summary>
    public class TList : IDisposable
    {
        protected internal readonly List<object> FList = new List<object>();

        public int Count { get { return FList.Count; } }

        public object this[int Index] { get { return Get(Index); } }

        public object get_Items(int Index) { return Get(Index); }

        public object Get(int Index)
        {
            if (Index < 0 || Index >= FList.Count)
                throw new EListError(string.Format("List index out of bounds ({0})", Index));
            return FList[Index];
        }

        public int Add(object Item)
        {
            FList.Add(Item);
            Notify(Item, TListNotification.lnAdded);
            return FList.Count - 1;
        }

        public int IndexOf(object Item) { return FList.IndexOf(Item); }

        public int Remove(object Item)
        {
            int Index = FList.IndexOf(Item);
            if (Index >= 0)
                Delete(Index);
            return Index;
        }

        public void Delete(int Index)
        {
            object Item = Get(Index);
            FList.RemoveAt(Index);
            Notify(Item, TListNotification.lnDeleted);
        }

        public virtual void Clear()
        {
            while (FList.Count > 0)
                Delete(FList.Count - 1);
        }

        protected internal virtual void Notify(object Instance, TListNotification Action) { }

        public object Last() { return Get(FList.Count - 1); }

        public void Dispose() { Clear(); }

        public void Free() { Dispose(); }
    }

    public enum TListNotification { lnAdded, lnExtracted, lnDeleted }

    /// <summary>TObjectList: a list that frees the objects it owns when they leave it.</summary>
    public class TObjectList : TList
    {
        public TObjectList() : this(true) { }
        public TObjectList(bool AOwnsObjects) { OwnsObjects = AOwnsObjects; }

        public bool OwnsObjects { get; set; }

        protected internal override void Notify(object Instance, TListNotification Action)
        {
            if (OwnsObjects && Action == TListNotification.lnDeleted)
                TObjectHelper.Free(Instance);
        }

        public class __nbc038c68219c841419d8eb42 : __na21253d601aa31a4612b438b
        {
            public static __nbc038c68219c841419d8eb42 __nb235c1e93c71e7796b98d39c = new __nbc038c68219c841419d8eb42 { FInstanceTypeHandle = typeof(TObjectList).TypeHandle };
        }
    }

    /// <summary>TStrings: strings, each with an object.</summary>
    public abstract class TStrings : TPersistent
    {
        int FUpdateCount;

        public TNotifyEvent OnChanging;
        public TNotifyEvent OnChange;

        protected internal abstract int GetCount();
        public abstract string get_Strings(int Index);
        public abstract object GetObject(int Index);
        public abstract int AddObject(string S, object AObject);
        public abstract void Clear();
        public abstract void Delete(int Index);

        public int Count { get { return GetCount(); } }
        public object get_Objects(int Index) { return GetObject(Index); }
        public int Add(string S) { return AddObject(S, null); }

        public void BeginUpdate() { FUpdateCount++; }

        public void EndUpdate()
        {
            FUpdateCount--;
            if (FUpdateCount == 0)
                Changed();
        }

        /// <summary>Before a change: OnChanging (outside BeginUpdate/EndUpdate), which may refuse it by raising.</summary>
        protected internal void Changing()
        {
            if (FUpdateCount == 0 && OnChanging != null)
                OnChanging(this);
        }

        protected internal void Changed()
        {
            if (FUpdateCount == 0 && OnChange != null)
                OnChange(this);
        }

        public virtual int IndexOf(string S)
        {
            for (int I = 0; I < Count; I++)
                if (string.Equals(get_Strings(I), S, StringComparison.OrdinalIgnoreCase))
                    return I;
            return -1;
        }

        public override void Assign(MarshalByRefObject Source)
        {
            TStrings Strings = Source as TStrings;
            if (Strings == null)
            {
                base.Assign(Source);
                return;
            }
            BeginUpdate();
            try
            {
                Clear();
                for (int I = 0; I < Strings.Count; I++)
                    AddObject(Strings.get_Strings(I), Strings.GetObject(I));
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Reads the stream's text from its position, a line per string.</summary>
        public void LoadFromStream(TStream Stream)
        {
            LoadFromStream(Stream, System.Text.Encoding.Default);
        }

        public virtual void LoadFromStream(TStream Stream, System.Text.Encoding Encoding)
        {
            byte[] Buffer = new byte[Stream.Size - Stream.Position];
            Stream.ReadBuffer(Buffer, Buffer.Length);
            string Text = Encoding.GetString(Buffer).Replace("\r\n", "\n");
            if (Text.EndsWith("\n"))
                Text = Text.Substring(0, Text.Length - 1);
            BeginUpdate();
            try
            {
                Clear();
                if (Text.Length > 0)
                    foreach (string Line in Text.Split('\n'))
                        Add(Line);
            }
            finally
            {
                EndUpdate();
            }
        }
    }

    /// <summary>TStringList: TStrings held in a list.</summary>
    public class TStringList : TStrings
    {
        readonly List<KeyValuePair<string, object>> FItems = new List<KeyValuePair<string, object>>();

        protected internal override int GetCount() { return FItems.Count; }
        public override string get_Strings(int Index) { return FItems[Index].Key; }
        public override object GetObject(int Index) { return FItems[Index].Value; }

        public override int AddObject(string S, object AObject)
        {
            Changing();
            FItems.Add(new KeyValuePair<string, object>(S, AObject));
            Changed();
            return FItems.Count - 1;
        }

        public override void Clear()
        {
            if (FItems.Count == 0)
                return;
            Changing();
            FItems.Clear();
            Changed();
        }

        public override void Delete(int Index)
        {
            Changing();
            FItems.RemoveAt(Index);
            Changed();
        }

        public class __nc06299aa81f37dc9f40982cd : _di_TClass
        {
            public static __nc06299aa81f37dc9f40982cd __nb235c1e93c71e7796b98d39c = new __nc06299aa81f37dc9f40982cd { FInstanceTypeHandle = typeof(TStringList).TypeHandle };
        }
    }

    /// <summary>TCollectionItem: an item its collection owns.</summary>
    public class TCollectionItem : TPersistent
    {
        TCollection FCollection;

        public TCollectionItem(TCollection Collection)
        {
            SetCollection(Collection);
        }

        public TCollection Collection
        {
            get { return FCollection; }
            set { SetCollection(value); }
        }

        public int Index { get { return FCollection == null ? -1 : FCollection.FItems.IndexOf(this); } }

        protected internal virtual void SetCollection(TCollection Value)
        {
            if (FCollection == Value)
                return;
            if (FCollection != null)
                FCollection.RemoveItem(this);
            if (Value != null)
                Value.InsertItem(this);
        }

        internal void SetCollectionField(TCollection Value)
        {
            FCollection = Value;
        }

        /// <summary>Tells the collection that this item (or, with AllItems, every item) changed.</summary>
        protected internal void Changed(bool AllItems)
        {
            if (FCollection != null && FCollection.FUpdateCount == 0)
                FCollection.Update(AllItems ? null : this);
        }

        protected internal override MarshalByRefObject GetOwner() { return FCollection; }

        public virtual void Destroy()
        {
            SetCollection(null);
        }

        public void Free() { Destroy(); }

        public class __n60825413b35711fca7359582 : _di_TClass
        {
            public static __n60825413b35711fca7359582 __nb235c1e93c71e7796b98d39c = new __n60825413b35711fca7359582 { FInstanceTypeHandle = typeof(TCollectionItem).TypeHandle };

            /// <summary>The item class's virtual constructor: an item added to Collection.</summary>
            public virtual object __n44d8890f883820620ec58307(TCollection Collection)
            {
                return Activator.CreateInstance(InstanceType, Collection);
            }
        }
    }

    /// <summary>TCollection: owns items of one item class.</summary>
    public class TCollection : TPersistent, IEnumerable
    {
        internal readonly List<TCollectionItem> FItems = new List<TCollectionItem>();
        internal int FUpdateCount;
        readonly TCollectionItem.__n60825413b35711fca7359582 FItemClass;

        public TCollection(TCollectionItem.__n60825413b35711fca7359582 ItemClass)
        {
            FItemClass = ItemClass;
        }

        public int Count { get { return FItems.Count; } }

        public TCollectionItem GetItem(int Index) { return FItems[Index]; }

        public TCollectionItem this[int Index] { get { return GetItem(Index); } }

        public TCollectionItem Add()
        {
            return (TCollectionItem) FItemClass.__n44d8890f883820620ec58307(this);
        }

        public virtual void Clear()
        {
            if (FItems.Count == 0)
                return;
            BeginUpdate();
            try
            {
                while (FItems.Count > 0)
                    FItems[FItems.Count - 1].Destroy();
            }
            finally
            {
                EndUpdate();
            }
        }

        public virtual void BeginUpdate() { FUpdateCount++; }

        public virtual void EndUpdate()
        {
            FUpdateCount--;
            if (FUpdateCount == 0)
                Changed();
        }

        protected internal void Changed()
        {
            if (FUpdateCount == 0)
                Update(null);
        }

        internal void InsertItem(TCollectionItem Item)
        {
            FItems.Add(Item);
            Item.SetCollectionField(this);
            Changed();
        }

        internal void RemoveItem(TCollectionItem Item)
        {
            FItems.Remove(Item);
            Item.SetCollectionField(null);
            Changed();
        }

        protected internal virtual void Update(TCollectionItem Item) { }

        /// <summary>Copies the items of another collection: one new item per item, each assigned from it.</summary>
        public override void Assign(MarshalByRefObject Source)
        {
            TCollection Other = Source as TCollection;
            if (Other == null)
            {
                base.Assign(Source);
                return;
            }
            BeginUpdate();
            try
            {
                Clear();
                foreach (TCollectionItem Item in Other.FItems)
                    Add().Assign(Item);
            }
            finally
            {
                EndUpdate();
            }
        }

        public IEnumerator GetEnumerator() { return FItems.GetEnumerator(); }

        public virtual void Destroy()
        {
            Clear();
        }

        public void Free() { Destroy(); }

        public class __n9b6f30f05d18bef4c68d63d9 : _di_TClass
        {
            public static __n9b6f30f05d18bef4c68d63d9 __nb235c1e93c71e7796b98d39c = new __n9b6f30f05d18bef4c68d63d9 { FInstanceTypeHandle = typeof(TCollection).TypeHandle };

            /// <summary>The collection class's virtual constructor for an owned collection.</summary>
            public virtual object __n44d8890f883820620ec58307(MarshalByRefObject Owner)
            {
                return Activator.CreateInstance(InstanceType, Owner);
            }
        }
    }

    public enum TSeekOrigin { soBeginning, soCurrent, soEnd }

    /// <summary>TStream on a .NET stream (in memory unless given one).</summary>
    public class TStream : IDisposable
    {
        protected internal readonly Stream FStream;

        public TStream() : this(new MemoryStream()) { }
        public TStream(Stream AStream) { FStream = AStream; }

        public long Size { get { return FStream.Length; } set { FStream.SetLength(value); } }
        public long Position { get { return FStream.Position; } set { FStream.Position = value; } }

        public virtual int Read(byte[] Buffer, int Count) { return FStream.Read(Buffer, 0, Count); }
        public int Read(ref byte[] Buffer, int Count) { return Read(Buffer, Count); }
        public virtual int Write(byte[] Buffer, int Count) { FStream.Write(Buffer, 0, Count); return Count; }

        public void ReadBuffer(byte[] Buffer, int Count)
        {
            int Done = 0;
            while (Done < Count)
            {
                int N = FStream.Read(Buffer, Done, Count - Done);
                if (N <= 0)
                    throw new EReadError("Stream read error");
                Done += N;
            }
        }

        public void WriteBuffer(byte[] Buffer, int Count) { Write(Buffer, Count); }

        public void Free() { Dispose(); }
        public void Dispose() { FStream.Dispose(); }
    }

    public class EReadError : Exception
    {
        public EReadError(string Message) : base(Message) { }
    }

    public enum TValueType : byte { vaNull, vaFalse, vaTrue, vaString }

    /// <summary>TFiler: the reader's and writer's common part; DefineProperty hands custom properties their procs.</summary>
    public abstract class TFiler
    {
        protected internal readonly TStream FStream;
        protected TFiler(TStream Stream) { FStream = Stream; }
        public abstract void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData);
    }

    /// <summary>
    /// TWriter: writes values to a stream, each a type byte then its data; defined properties as name then value.
    /// </summary>
    public class TWriter : TFiler
    {
        readonly BinaryWriter FWriter;

        public TWriter(TStream Stream) : base(Stream) { FWriter = new BinaryWriter(Stream.FStream); }

        public void WriteBoolean(bool Value) { FWriter.Write((byte) (Value ? TValueType.vaTrue : TValueType.vaFalse)); FWriter.Flush(); }
        public void WriteString(string Value) { FWriter.Write((byte) TValueType.vaString); FWriter.Write(Value ?? ""); FWriter.Flush(); }

        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (HasData && WriteData != null)
            {
                WriteString(Name);
                WriteData(this);
            }
        }

        /// <summary>Writes the component's name, then a null marker ending its properties.</summary>
        public void WriteProperties(Component Instance)
        {
            WriteString(TComponentHelper.GetName(Instance));
            IPersistentProtected P = Instance as IPersistentProtected;
            __neb70b04d85fa9a24b0641a1a Q = Instance as __neb70b04d85fa9a24b0641a1a;
            if (P != null)
                P.DefineProperties(this);
            else if (Q != null)
                Q.DefineProperties(this);
            FWriter.Write((byte) TValueType.vaNull);
            FWriter.Flush();
        }
    }

    /// <summary>TReader: reads what TWriter wrote.</summary>
    public class TReader : TFiler
    {
        readonly BinaryReader FReader;
        string FPendingName;
        bool FPendingHandled;

        public TReader(TStream Stream) : base(Stream) { FReader = new BinaryReader(Stream.FStream); }

        TValueType ReadValue() { return (TValueType) FReader.ReadByte(); }

        public bool ReadBoolean()
        {
            TValueType V = ReadValue();
            if (V != TValueType.vaTrue && V != TValueType.vaFalse)
                throw new EReadError("Invalid property value");
            return V == TValueType.vaTrue;
        }

        public string ReadString()
        {
            if (ReadValue() != TValueType.vaString)
                throw new EReadError("Invalid property value");
            return FReader.ReadString();
        }

        public override void DefineProperty(string Name, TReaderProc ReadData, TWriterProc WriteData, bool HasData)
        {
            if (!FPendingHandled && ReadData != null && string.Equals(FPendingName, Name, StringComparison.OrdinalIgnoreCase))
            {
                ReadData(this);
                FPendingHandled = true;
            }
        }

        /// <summary>Reads the name written by TWriter.WriteProperties, then each defined property up to the null marker.</summary>
        public void ReadProperties(Component Instance)
        {
            TComponentHelper.ChangeName(Instance, ReadString());
            while (true)
            {
                long Start = FStream.Position;
                if (ReadValue() == TValueType.vaNull)
                    return;
                FStream.Position = Start;
                FPendingName = ReadString();
                FPendingHandled = false;
                if (Instance is IPersistentProtected)
                    ((IPersistentProtected) Instance).DefineProperties(this);
                else if (Instance is __neb70b04d85fa9a24b0641a1a)
                    ((__neb70b04d85fa9a24b0641a1a) Instance).DefineProperties(this);
                if (!FPendingHandled)
                    throw new EReadError(string.Format("Error reading {0}: property does not exist", FPendingName));
            }
        }
    }

    /// <summary>TBits: a growing array of bits.</summary>
    public class TBits
    {
        readonly List<bool> FBits = new List<bool>();

        public int Size
        {
            get { return FBits.Count; }
            set
            {
                while (FBits.Count < value)
                    FBits.Add(false);
                if (FBits.Count > value)
                    FBits.RemoveRange(value, FBits.Count - value);
            }
        }

        public bool this[int Index]
        {
            get { return Index < FBits.Count && FBits[Index]; }
            set
            {
                if (Index >= FBits.Count)
                    Size = Index + 1;
                FBits[Index] = value;
            }
        }

        public void set_Bits(int Index, bool Value) { this[Index] = Value; }

        public void Free() { }
    }
}

namespace Elrevia.Vcl.Units
{
    public sealed class Types { }
    public sealed class Messages { }

    public sealed class Classes
    {
        /// <summary>Set by an application to handle the exceptions components can't; none without one.</summary>
        public static TNotifyEvent ApplicationHandleException;
    }
}

namespace Elrevia.Vcl.Design
{
    internal static class DesignUnit { }
}
