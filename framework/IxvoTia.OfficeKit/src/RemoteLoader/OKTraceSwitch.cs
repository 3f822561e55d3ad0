using System;
using System.Diagnostics;
namespace IxvoTia.OfficeKit.RemoteLoader
{

    /// <summary>
    /// A <see cref="TraceSwitch"/> whose creation and property reads are wrapped by
    /// <see cref="Encapsule{retType}(Func{retType})"/>.
    /// </summary>
    public sealed class OKTraceSwitch : TraceSwitch
    {
        /// <summary>
        /// Creates a new instance of <see cref="OKTraceSwitch"/>.
        /// </summary>
        /// <param name="displayName">See <see cref="TraceSwitch"/></param>
        /// <param name="description">See <see cref="TraceSwitch"/></param>
        /// <param name="defaultSwitchValue">See <see cref="TraceSwitch"/></param>
        /// <returns>See description</returns>
        public static OKTraceSwitch New(string displayName, string description, string defaultSwitchValue)
            => Encapsule(() => new OKTraceSwitch(displayName, description, defaultSwitchValue));


        /// <summary>
        /// Private, so instances come only from New, which wraps construction in Encapsule as well.
        /// </summary>
        OKTraceSwitch(string displayName, string description, string defaultSwitchValue) : base(displayName, description, defaultSwitchValue) { }

        /// <summary>
        /// Wrapper for encapsuling exception of failed remoted objects at its correct boundaries.
        /// </summary>
        /// <typeparam name="retType">Return Type of the executed function</typeparam>
        /// <param name="call">Delegate to the method to call</param>
        /// <returns>result of the method call</returns>
        internal static retType Encapsule<retType>(Func<retType> call)
            =>  IxvoTia.OfficeKit.Remoting.Helpers.DotNetConfigHelpers.Encapsule(call, false);

        /// <inheritdoc cref="TraceSwitch"/>
        public bool TraceInfo
        => Encapsule(() => base.TraceInfo);

        /// <inheritdoc cref="TraceSwitch"/>
        public bool TraceWarning
        => Encapsule(() => base.TraceWarning);

        /// <inheritdoc cref="TraceSwitch"/>
        public bool TraceVerbose
        => Encapsule(() => base.TraceVerbose);

        /// <inheritdoc cref="TraceSwitch"/>
        public bool TraceError
        => Encapsule(() => base.TraceError);

        /// <inheritdoc cref="TraceSwitch"/>
        public new string Value
        { get => Encapsule(() => base.Value);
          // Writes go straight to the base; only creation and reads pass through Encapsule. These
          // members hide rather than override, so code holding a plain TraceSwitch reference
          // reaches the base members unwrapped.
          set => base.Value = value; }

        /// <inheritdoc cref="TraceSwitch"/>
        public new int SwitchSetting
        { get => Encapsule(() => base.SwitchSetting);
            set => base.SwitchSetting = value; }

        /// <inheritdoc cref="TraceSwitch"/>
        public new TraceLevel Level
        {
            get
            => Encapsule(() => base.Level);
            set => base.Level = value;
        }

    }
}
