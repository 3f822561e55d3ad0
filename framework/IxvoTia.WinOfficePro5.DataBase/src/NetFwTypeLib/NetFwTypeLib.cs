namespace NetFwTypeLib
{
    using System;
    using System.Security;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Defines the action a firewall rule should perform when the rule conditions are met.
    /// </summary>
    [TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        
        /// <summary>
        /// Block network packets that meet the criteria specified by a firewall rule.
        /// </summary>
        NET_FW_ACTION_BLOCK = 0,
        
        /// <summary>
        /// Allow network packets that meet the criteria specified by a firewall rule.
        /// </summary>
        NET_FW_ACTION_ALLOW = 1,
        
        /// <summary>
        /// The maximum possible value for a firewall rule action.
        /// </summary>
        NET_FW_ACTION_MAX = 2,
    }
    
    /// <summary>
    /// The network traffic direction that a firewall rule evaluates and affects.
    /// </summary>
    [TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_
    {
        
        /// <summary>
        /// Incoming network traffic that meets the criteria specified by a firewall rule.
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,
        
        /// <summary>
        /// Outbound network traffic that meets the criteria specified by a firewall rule.
        /// </summary>
        NET_FW_RULE_DIR_OUT = 2,
        
        /// <summary>
        /// The maximum possible value for network traffic direction setting. 
        /// </summary>
        NET_FW_RULE_DIR_MAX = 3,
    }


    // Summary:
    //     Provides an interface to define a firewall rule.
    [ComImport]
    [Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    [TypeIdentifier]
    public interface INetFwRule
    {
        // Summary:
        //     Gets or sets the name of the firewall rule.
        //
        // Returns:
        //     The name of the firewall rule.
        [DispId(1)]
        String Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [DispId(1)] set; }
        //
        // Summary:
        //     Gets or sets the descriptive string of the firewall rule.
        //
        // Returns:
        //     A descriptive string for the firewall rule.
        [DispId(2)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] [DispId(2)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [DispId(2)] set; }
        //
        // Summary:
        //     Gets or sets the descriptive string of the firewall rule.
        //
        // Returns:
        //     The descriptive string for the firewall rule.
        [DispId(3)]
        string ApplicationName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(3)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [DispId(3)] set; }
        //
        // Summary:
        //     Gets or sets the protocol number for this rule.
        //
        // Returns:
        //     The protocol number for this rule.
        void _VtblGap1_2();
        [DispId(5)]
        int Protocol { [DispId(5)] get; [param: In] [DispId(5)] set; }
        //
        // Summary:
        //     Gets or sets the local port for this rule.
        //
        // Returns:
        //     The local port for this rule.
        [DispId(6)]
        string LocalPorts { [return: MarshalAs(UnmanagedType.BStr)] [DispId(6)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [DispId(6)] set; }
        //
        // Summary:
        //     Gets or sets the local address for this rule. This string can be the
        //     keyword *, a CIDR range, an IP, an IP range, or a security description
        //     string.
        //
        // Returns:
        //     The local address for this rule.
        void _VtblGap2_2();
        [DispId(8)]
        string LocalAddresses { [return: MarshalAs(UnmanagedType.BStr)] [DispId(8)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [DispId(8)] set; }
        //
        // Summary:
        //     Gets or sets the direction used for network traffic filtering by the
        //     rule.
        //
        // Returns:
        //     The direction for this rule.
        void _VtblGap3_4();
        [DispId(11)]
        NET_FW_RULE_DIRECTION_ Direction { [DispId(11)] get; [param: In] [DispId(11)] set; }
        //
        // Summary:
        //     Gets or sets a value indicating whether the firewall rule is enabled
        //     in the firewall rules database.
        //
        // Returns:
        //     **true** if the firewall rule is enabled; **false** if the firewall
        //     rule is disabled.
        void _VtblGap4_4();
        [DispId(14)]
        bool Enabled { [DispId(14)] get; [param: In] [DispId(14)] set; }
        //
        // Summary:
        //     Gets or sets a value that is a MUI resource that identifies a firewall
        //     rule. Used as a non-localizable key to identify all rules that belong
        //     to a particular feature.
        //
        // Returns:
        //     The group that the firewall rule is associated with.
        [DispId(15)]
        string Grouping { [return: MarshalAs(UnmanagedType.BStr)] [DispId(15)] get; [param: MarshalAs(UnmanagedType.BStr)][param: In] [DispId(15)] set; }
        //
        // Summary:
        //     Gets or sets a value indicating the profiles in which the rule is present.
        //
        // Returns:
        //     The profiles in which the firewall rule is present.
        [DispId(16)]
        int Profiles { [DispId(16)] get; [param: In] [DispId(16)] set; }
        //
        // Summary:
        //     Gets the action the firewall should perform when the rule conditions
        //     are met.
        //
        // Returns:
        //     The action the firewall should perform when the conditions specified
        //     by the rule are met.
        void _VtblGap5_2();
        [DispId(18)]
        NET_FW_ACTION_ Action{ [DispId(18)] get; [param: In] [DispId(18)] set; }
    }

    // Summary:
    //     Provides an interface to enumerate firewall rules in the firewall configuration.
    [ComImport]
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [TypeIdentifier]
    public interface INetFwRules : IEnumerable
    {
        // Summary:
        //     Adds a new firewall rule to the firewall configuration.
        //
        // Parameters:
        //   rule:
        //     The firewall rule to add.
        void _VtblGap1_1();
        [DispId(2)]
        void Add([MarshalAs(UnmanagedType.Interface)][In] INetFwRule rule);
    }

    // Firewall policy and current firewall rules set for this policy.
    [ComImport]
    [Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [TypeIdentifier]
    public interface INetFwPolicy2
    {
        //
        // Summary:
        //     Gets an INetFwRules object that contains the firewall rules that are
        //     currently in effect.
        //
        // Returns:
        //     The enumerator that provides access to the firewall rules that are
        //     in effect.
        void _VtblGap1_11();
        [DispId(7)]
        INetFwRules Rules { [return: MarshalAs(UnmanagedType.Interface)] [DispId(7)] get; }

        // Summary:
        //     Determines whether a predefined set of rules are enabled in the firewall
        //     rules database.
        //
        // Parameters:
        //   profileTypesBitmask:
        //     A bitmask that specifies the firewall profile type.
        //
        //   group:
        //     A verb that identifies the firewall group.
        //
        //   enable:
        //     **true** to enable the group; **false** to disable the group.
        void _VtblGap2_1();
        [DispId(9)]
        void EnableRuleGroup([In] int profileTypesBitmask, [In][MarshalAs(UnmanagedType.BStr)] string group, [In] bool enable);
    }

    /// <summary>
    /// The IP protocol a firewall rule applies to (IANA protocol numbers; ANY matches all).
    /// </summary>
    [TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_PROTOCOL_")]
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17,
        NET_FW_IP_PROTOCOL_ANY = 256,
    }

    /// <summary>
    /// The network profiles a firewall rule applies to; the values combine as flags.
    /// </summary>
    [TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_PROFILE_TYPE2_")]
    public enum NET_FW_PROFILE_TYPE2_
    {
        NET_FW_PROFILE2_DOMAIN = 1,
        NET_FW_PROFILE2_PRIVATE = 2,
        NET_FW_PROFILE2_PUBLIC = 4,
        NET_FW_PROFILE2_ALL = 0x7FFFFFFF,
    }
}
