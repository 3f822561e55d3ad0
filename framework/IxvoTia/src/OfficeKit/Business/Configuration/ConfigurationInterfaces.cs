/*
 * Declares the contracts a configuration layer works through: comparing types named by
 * assembly-qualified strings, describing events and properties by type-name strings, holding and
 * editing an initial value, and describing a task's parameter and trigger types. TypeRelationship
 * is what ITypeComparer.GetTypeRelationship returns, so a caller tests its bits to see which side
 * accepts the other. EditTaskInitState takes an IConfigTaskInfo and returns a byte array, the same
 * type as the task's settable InitState.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Business.BusinessObjects;

namespace IxvoTia.OfficeKit.Business.Configuration
{
    /// <summary>
    /// Bit flags. 0x1 means right accepts left and 0x2 means left accepts right; 0x4 marks
    /// inheritance and 0x8 an interface. Identity is 3, Derived_Base 5, Base_Derived 6,
    /// Implementor_Interface 9 and Interface_Implementor 10. Test acceptance with a mask, not
    /// equality.
    /// </summary>
    public enum TypeRelationship
    {
        None = 0x0,
        RightAcceptsLeft = 0x1,
        LeftAcceptsRight = 0x2,
        Identity = RightAcceptsLeft | LeftAcceptsRight,
        /// <summary>
        /// The combined values reuse the acceptance bits, so (value &amp; RightAcceptsLeft) != 0
        /// holds for Identity (3), Derived_Base (5) and Implementor_Interface (9) alike.
        /// </summary>
        Implementor_Interface = 0x8 | RightAcceptsLeft,
        Interface_Implementor = 0x8 | LeftAcceptsRight,
        Base_Derived = 0x4 | LeftAcceptsRight,
        Derived_Base = 0x4 | RightAcceptsLeft
    }

    public interface ITypeComparer
    {
        TypeRelationship GetTypeRelationship (String Type1_AssemblyQualifiedName, String Type2_AssemblyQualifiedName);
        String GetTypeName (String AssemblyQualifiedName);
        Boolean Initializable (String AssemblyQualifiedName);
        /// <summary>
        /// This overload gives the value back both as text and as serialized bytes, while the
        /// overload below takes a full type name plus init bytes and returns a memento.
        /// </summary>
        void InitType (String AssemblyQualifiedName, out String ValueAsString, ref byte[] ValueSerialized);
        IxvoTia.OfficeKit.Memento.IMemento InitType (String TypeFullName, byte[] InitValueInfo);
        byte[] EditTaskInitState (IConfigTaskInfo Task);
    }

    public interface IConfigEventAccess : IEventAccess
    {
        string sender { get; }
        string EventArgsType { get; }
        string Name { get; }
        EventAccessCategory EventCategory { get; }
        IPropertyAccess ParentPropertyAccess { get; }
    }
    public interface IConfigPropertyAccess : IPropertyAccess
    {
        String PropertyType { get; }
    }

    public interface ITypeInitContainer
    {
        Object InitValue { get; set; }
        void Editor ();
    }

    public interface IConfigTaskInfo : IxvoTia.OfficeKit.Business.Logic.ITaskInfo
    {
        /// <summary>
        /// Parameter and triggering types are held as strings, not Type objects.
        /// </summary>
        String[] ParameterTypes { get; }
        String[] TriggeringEventArgType { get; }
        String[] TriggeringEventSenderType { get; }
        String[] TriggeringEventParentType { get; }

        String TaskTypeFullName { get; }
        String TaskTypeAssemblyName { get; }
        bool isMementoOwner { get; }
        byte[] InitState { get; set; }
    }
}
