/*
 * Drives a configuration session for a BusinessLogic instance whose debugger is switched on at
 * construction. Commands arrive as BLConfigCallbackMessage through ICallbackMessages.SendMessage.
 * Depending on the command, the callback reloads the logic state from the message memento or from
 * the saved file, reruns the initialize trigger, and writes state and template files under the
 * installation base path, or it ends the session by disposing itself. The saved configuration
 * lives at ConfigPath and its naming info at ConfigPath + ".Names"; the snapshot read at
 * construction is exposed through the Original properties. It also answers ITypeComparer queries
 * by resolving assembly-qualified type names through reflection, and it lets the user edit initial
 * values in dialogs through TypeInitContainer and TypeInitContainerEditor<T>, which carry the
 * edited value as a serialized memento.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using System.IO;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.Business.Configuration
{
    public sealed class BusinessLogicConfigCallback : KITDisposableMarshalByRefObject, IxvoTia.OfficeKit.Plugin.Communication.ICallbackMessages<BusinessLogicConfigCallback.BLConfigCallbackMessage>, ITypeComparer
    {
        #region Nested type: BLConfigCallbackMessage

        /// <summary>
        /// Command sent to the callback. Being serializable, it travels by value across the
        /// remoting boundary of the marshal-by-reference callback; Names is optional and only set
        /// by the three-argument constructor.
        /// </summary>
        [Serializable]
        public sealed class BLConfigCallbackMessage
        {
            internal MessageType MessageType;
            internal IMemento Settings;
            internal IMemento Names;

            public BLConfigCallbackMessage(MessageType MessageType, IMemento Settings)
            {
                this.MessageType = MessageType;
                this.Settings = Settings;
            }

            public BLConfigCallbackMessage(MessageType MessageType, IMemento Settings, IMemento Names)
                : this(MessageType, Settings)
            {
                this.Names = Names;
            }
        }

        #endregion

        #region MessageType enum

        /// <summary>
        /// Each Debug variant is its base command plus 1, so SendMessage detects debugging with
        /// HasFlag(Debug): 3, 5 and 7 have bit 1 set, while 2, 4, 6, 8, 10 and 12 do not.
        /// </summary>
        public enum MessageType
    {
        Debug = 1,
        ResetBLWithMemento = 2,
        ResetBLWithMementoDebug = 3,
        ResetBLWithMementoAndSave = 4,
        ResetBLWithMementoAndSaveDebug = 5,
        ResetBLToSaved = 6,
        ResetBLToSavedDebug = 7,
        ConfigCancel = 8,
        ConfigCancelAndResetToSaved = 10,
        ConfigExitAndApply = 12,
    }

        #endregion

        /// <summary>
        /// Saved configuration and naming info read once in the constructor; either is null when
        /// its file does not exist.
        /// </summary>
        private IMemento _OriginalBusinessLogicInfo;

        private IMemento _OriginalBusinessLogicNamingInfo;
        private IxvoTia.OfficeKit.Business.Logic.BusinessLogic BL;
        private string ConfigPath;
        private string ConfigNamesPath;

        public BusinessLogicConfigCallback(
            IxvoTia.OfficeKit.Business.Logic.BusinessLogic BL, 
            string ConfigPath)
        {
            //debuggen sicher stellen                 
            BL.UseDebugger(true);
            this.BL = BL;
            this.ConfigPath = ConfigPath;
            // The names file path is the configuration path plus ".Names", e.g. "X" gives
            // "X.Names"; both paths resolve against the installation base path.
            this.ConfigNamesPath = this.ConfigPath + ".Names";
            // Snapshots are read only after both paths are set, because the readers build their
            // file names from them; a damaged configuration without a template makes the
            // constructor throw.
            _OriginalBusinessLogicInfo = this.TryGetActualSavedConfigForConfig();
            _OriginalBusinessLogicNamingInfo = this.TryGetActualSavedConfigNamesForConfig();
        }

        public IMemento OriginalBusinessLogicInfo
        {
            get { return _OriginalBusinessLogicInfo; }
        }

        public IMemento OriginalBusinessLogicNamingInfo
        {
            get { return _OriginalBusinessLogicNamingInfo; }
        }

        /// <summary>
        /// Loads the saved configuration from the installation base path and converts it with
        /// ConvertSettingsForDomainCrossing. If loading or converting fails, the ".Template" file
        /// next to it is read instead, without conversion; with no template the exception is
        /// rethrown. A missing main file yields null.
        /// </summary>
        private IMemento TryGetActualSavedConfigForConfig()
        {
            IMemento internalSaveState;
            string file = Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetInstallationBasePath(), this.ConfigPath);
            if (File.Exists(file))
            {
                try
                {
                    internalSaveState = OfficeKit.Business.Logic.BusinessLogic.ConvertSettingsForDomainCrossing(Memento.Memento.Deserializer.FromDisk(file, false));
                }
                catch (Exception ex)
                {
                    string filetmp = file + ".Template";
                    if (File.Exists(filetmp))
                    {
                        internalSaveState = Memento.Memento.Deserializer.FromDisk(filetmp, false);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                return internalSaveState;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Naming info has no template fallback: a missing file gives null and a read failure
        /// propagates.
        /// </summary>
        private IMemento TryGetActualSavedConfigNamesForConfig()
        {
            string file = Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetInstallationBasePath(), this.ConfigNamesPath);
            if (File.Exists(file))
            {
                return Memento.Memento.Deserializer.FromDisk(file, false);
            }
            else
            {
                return null;
            }
        }


        void 
            IxvoTia.OfficeKit.Plugin.Communication.ICallbackMessages<BusinessLogicConfigCallback.BLConfigCallbackMessage>.
            SendMessage(BusinessLogicConfigCallback.BLConfigCallbackMessage theMessage)
        {
            // Three flags collect the outcome of the command: success decides on the failure
            // message box, exitMode writes the state files and dropMode ends the session. Goto
            // chains let combined commands reuse the base cases.
            bool success = false;
            bool exitMode = false;
            bool dropMode = false;
            bool debug = theMessage.MessageType.HasFlag(MessageType.Debug);
            switch (theMessage.MessageType)
            {
                case MessageType.ResetBLWithMemento:
                case MessageType.ResetBLWithMementoDebug:
                    this.BL.SetState(theMessage.Settings);
                    if (theMessage.Names != null)
                    {
                        OfficeKit.Business.Logic.BusinessLogic.SetNamingInfos(this.BL, theMessage.Names);
                    }
                    success = BL.InvokeInitializeTrigger();
                    break;

                case MessageType.ResetBLWithMementoAndSave:
                case MessageType.ResetBLWithMementoAndSaveDebug:
                    // Save commands set exitMode and then apply the memento like
                    // ResetBLWithMemento; the files are written after the switch, once the trigger
                    // has run.
                    exitMode = true;
                    goto case MessageType.ResetBLWithMemento;

                case MessageType.ResetBLToSaved:
                case MessageType.ResetBLToSavedDebug:
                    {
                        // Reloads the saved configuration; naming info is reloaded only for the
                        // debug variant. Any failure here, including a damaged file with no
                        // template, ends the session through dropMode and leaves success false.
                        try
                        {
                            IMemento state = this.TryGetActualSavedConfigForConfig();
                            this.BL.SetState(state);
                            if (debug)
                            {
                                IMemento namingInfo = this.TryGetActualSavedConfigNamesForConfig();
                                OfficeKit.Business.Logic.BusinessLogic.SetNamingInfos(this.BL, namingInfo);
                            }
                            success = BL.InvokeInitializeTrigger();
                        }
                        catch (Exception)
                        {
                            dropMode = true;
                        }
                    }
                    break;
                case MessageType.ConfigCancel:
                    dropMode = true;
                    // Cancel needs no reload, so success is set to keep the failure message from
                    // appearing.
                    success = true;
                    break;

                case MessageType.ConfigCancelAndResetToSaved:
                    // Cancelling with reset reloads the saved state and then drops the session;
                    // since 10 is even it never runs in debug mode.
                    dropMode = true;
                    goto case MessageType.ResetBLToSaved;

                case MessageType.ConfigExitAndApply:
                    // Exit-and-apply chains through the save case to the memento case: 12 applies
                    // theMessage.Settings, saves the files and then ends the session.
                    dropMode = true;
                    goto case MessageType.ResetBLWithMementoAndSave;

            }

            // The current BL state goes to ConfigPath, while the received Settings are kept as the
            // ".Template" file that TryGetActualSavedConfigForConfig falls back to; Names is saved
            // only when supplied.
            if (exitMode)
            {
                string basePath = OfficeKit.Helpers.OfficeKitHelpers.GetInstallationBasePath();
                IMemento mem = this.BL.GetState();
                string file = Path.Combine(basePath, this.ConfigPath);
                mem.SerializeToDisk(file);
                theMessage.Settings.SerializeToDisk(Path.Combine(basePath, this.ConfigPath) + ".Template");
                if (theMessage.Names != null)
                {
                    theMessage.Names.SerializeToDisk(Path.Combine(basePath, this.ConfigNamesPath));
                }
            }

            if (dropMode)
            {
                // Ends the session for every command that set dropMode.
                this.Dispose();
            }
    
            try
            {
                // Debugging stays on only for a debug command that keeps the session open;
                // exceptions from this call are swallowed so the result check below still runs.
                BL.UseDebugger(debug && !dropMode);
            }
            catch
            { }

            // A command whose trigger failed or never ran ends with a message asking to reopen the
            // plugin.
            if (!success)
            {
                MessageBox.Show("BL-InitTrigger failed! Try closing and reopening the plugin!");
            }
        }

        /// <summary>
        /// Turns the debugger off before dropping the references to the business logic and its
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                BL.UseDebugger(false);
                BL = null;
                ConfigPath = null;
            }
            base.Dispose(disposing);
        }

        #region ITypeComparer Member

        /// <summary>
        /// Compares two types by assembly-qualified name. Equal strings short-circuit to Identity
        /// without loading; otherwise both types are loaded case-insensitively, throwing if either
        /// is not found. Class inheritance is checked before interfaces: if Type1 derives from
        /// Type2 the result is Derived_Base and the reverse gives Base_Derived. The interface cases
        /// use GetInterfaces, which includes inherited interfaces.
        /// </summary>
        TypeRelationship ITypeComparer.GetTypeRelationship(string Type1_AssemblyQualifiedName, string Type2_AssemblyQualifiedName)
        {
            if (Type1_AssemblyQualifiedName == Type2_AssemblyQualifiedName)
            {
                return TypeRelationship.Identity;
            }
            else
            {
                Type Type1 = Type.GetType(Type1_AssemblyQualifiedName, true, true);
                Type Type2 = Type.GetType(Type2_AssemblyQualifiedName, true, true);
                if (Type1 == Type2)
                {
                    return TypeRelationship.Identity;
                }
                if (Type1.IsSubclassOf(Type2))
                {
                    return TypeRelationship.Derived_Base;
                }
                if (Type2.IsSubclassOf(Type1))
                {
                    return TypeRelationship.Base_Derived;
                }
                if (Type1.IsInterface && new List<Type>(Type2.GetInterfaces()).Contains(Type1))
                {
                    return TypeRelationship.Interface_Implementor;
                }
                if (Type2.IsInterface && new List<Type>(Type1.GetInterfaces()).Contains(Type2))
                {
                    return TypeRelationship.Implementor_Interface;
                }
                return TypeRelationship.None;
            }
        }

        /// <summary>
        /// Uses the reflection-only load context, so only the type's short Name is read and no code
        /// of the type runs.
        /// </summary>
        string ITypeComparer.GetTypeName(string AssemblyQualifiedName)
        {
            return Type.ReflectionOnlyGetType(AssemblyQualifiedName, true, true).Name;
        }


        /// <summary>
        /// A type counts as initializable when it is marked serializable, which the buffer round
        /// trip in InitType depends on.
        /// </summary>
        bool ITypeComparer.Initializable(string AssemblyQualifiedName)
        {
            Type type = Type.ReflectionOnlyGetType(AssemblyQualifiedName, true, true);
            bool hasSerializableAttribute = type.IsSerializable;
            bool hasDefaultConstructor = type.GetConstructor(Type.EmptyTypes) != null;
            return  hasSerializableAttribute;
        }


        /// <summary>
        /// Lets the user edit an initial value. With no buffer a fresh container for the type is
        /// made; otherwise the container is restored from the buffer, so the previous value is what
        /// gets edited. A null result is reported as "&lt;null&gt;" with a null buffer, which makes
        /// the next call start fresh; otherwise the value's ToString and the serialized container
        /// are returned.
        /// </summary>
        void ITypeComparer.InitType(string AssemblyQualifiedName, out string ValueAsString, ref byte[] ValueSerialized)
        {
            TypeInitContainer container;
            if (ValueSerialized == null)
            {
                container = new TypeInitContainer(Type.GetType(AssemblyQualifiedName,true,true));
            }
            else
            {
                container = Memento.Memento.Deserializer.FromBuffer(ValueSerialized) as TypeInitContainer;
            }
            container.Editor();
            if (container.InitValue == null)
            {
                ValueAsString = "<null>";
                ValueSerialized = null;                
            }
            else
            {
                ValueAsString = container.InitValue.ToString();
                ValueSerialized = container.SerializeToBuffer();
            }
        }


        /// <summary>
        /// Restores the container and replaces its value with the value's string form, so the
        /// returned memento carries text; a buffer that is not a TypeInitContainer yields null.
        /// </summary>
        IMemento ITypeComparer.InitType(string AssemblyQualifiedName, byte[] ValueSerialized)
        {
            var obj = Memento.Memento.Deserializer.FromBuffer(ValueSerialized) as TypeInitContainer;
            if (obj != null)
            {
                obj.InitValue = obj.InitValue.ToString();
            }
            return obj;
        }

        /// <summary>
        /// The task's init state is edited in place and then read back from the task.
        /// </summary>
        byte[] ITypeComparer.EditTaskInitState(IConfigTaskInfo Task)
        {
            IxvoTia.OfficeKit.Business.Logic.TaskInitStateEditor.Edit(Task);
            return Task.InitState;
        }

#endregion

        public delegate string GetProjectStructurePathHandler(string ProgrammStructurePath);

        public static bool RegisterProjectSaving(
            IxvoTia.OfficeKit.Plugin.PluginInterfaces.IPlugin Owner,
            BusinessLogicConfigCallback Callback,
            GetProjectStructurePathHandler PathHandler)
        {
            return false;
        }

        public static void UnregisterProjectSaving(
            IxvoTia.OfficeKit.Plugin.PluginInterfaces.IPlugin Owner)
        {
        }
    }

    /// <summary>
    /// Memento holding one initial value and its declared type; the value is its only nested data.
    /// </summary>
    [Serializable]
    internal sealed class TypeInitContainer : Memento.NoInternalDataMemento, ITypeInitContainer
    {
        private Type InitValueType;
        private object _InitValue;

        internal TypeInitContainer(Type InitValueType)
        {
            this.InitValueType = InitValueType;
        }

        public TypeInitContainer(object Value, Type InitValueType)
            : this(InitValueType)
        {
            _InitValue = Value;
        }

        override public Type MementoOwnerType
        {
            get { return typeof(TypeInitContainer); }
        }


        public object InitValue
        {
            get
            {
                return _InitValue;
            }
            set
            {
                _InitValue = value;
            }
        }


        /// <summary>
        /// Creates a TypeInitContainerEditor&lt;T&gt; closed over InitValueType by reflection,
        /// copies the value in, shows its modal editor and copies the result back. For strings, a
        /// null result prompts whether to store string.Empty instead.
        /// </summary>
        public void Editor()
        {
            object obj = Activator.CreateInstance(typeof(TypeInitContainerEditor<>).MakeGenericType(InitValueType));
            ((ITypeInitContainer)obj).InitValue = _InitValue;
            ((ITypeInitContainer)obj).Editor();
            InitValue = ((ITypeInitContainer)obj).InitValue;
            if (InitValueType == typeof(string) && InitValue == null)
            {
                if (MessageBox.Show("Use string.Empty instead of null?", "",
                            MessageBoxButtons.YesNo)== System.Windows.Forms.DialogResult.Yes)
                {
                    InitValue = string.Empty;
                }
            }
        }


        /// <summary>
        /// The getter reads InitValue when it is invoked, not when it is created, so it sees edits
        /// made after GetNestedData was called.
        /// </summary>
        override public IEnumerable<Memento.NestedDataGetter> GetNestedData()
        {
            yield return new Memento.NestedDataGetter(delegate()
            {
                return InitValue;
            });
        }
    }


    /// <summary>
    /// Typed side of the edit: the form works on TypedInitValue, while the untyped InitValue
    /// converts to and from object.
    /// </summary>
    public sealed class TypeInitContainerEditor<TypeToEdit> : ITypeInitContainer
    {
        private TypeToEdit _TypedInitValue;

        public TypeToEdit TypedInitValue
        {
            get { return _TypedInitValue; }
            set { _TypedInitValue = value; }
        }

        public void Editor()
        {
            TypeInitContainerEditorForm frm = new TypeInitContainerEditorForm(this);
            frm.ShowDialog();
        }

        object ITypeInitContainer.InitValue
        {
            get
            {
                return _TypedInitValue;
            }
            set
            {
                // Null becomes default(TypeToEdit), e.g. 0 for int. A value of another type fails
                // the cast, shows a message and keeps the previous value, so "5" given for an int
                // leaves the value unchanged.
                try
                {
                    _TypedInitValue = value == null ? default(TypeToEdit) : (TypeToEdit)value;
                }
                catch
                {
                    MessageBox.Show(string.Format("Setting InitValue failed. Value is now {1}", Environment.NewLine, Equals(_TypedInitValue, null) ? "null" : _TypedInitValue.ToString()));
                }
            }
        }
    }
}
