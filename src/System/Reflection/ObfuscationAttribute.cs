using System;

namespace System.Reflection
{
    /// <summary>
    /// Instructs obfuscation tools to take the specified actions.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
    sealed internal class ObfuscationAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true, so one element can carry several instances, for example one per
        /// Feature.
        /// </summary>
        private bool m_applyToMembers;
        private bool m_exclude;
        private string m_feature;
        private bool m_stripAfterObfuscation;


        /// <summary>
        /// Initializes a new instance of the ObfuscationAttribute class without 
        /// parameters.
        /// </summary>
        public ObfuscationAttribute()
        {
            // Defaults: applies to members, excludes the element, controls the feature "all", and
            // is stripped after processing. A bare attribute therefore excludes the element and
            // all its members from every feature.
            m_applyToMembers = true;
            m_exclude = true;
            m_feature = "all";
            m_stripAfterObfuscation = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature specified in the
        /// Feature property is applied to a specific element or to the members 
        /// of the element, such as the types within a namespace.
        /// </summary>
        public bool ApplyToMembers
        {
            get { return m_applyToMembers; }
            set { m_applyToMembers = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether an element is excluded from 
        /// obfuscation.
        /// </summary>
        public bool Exclude
        {
            get { return m_exclude; }
            set { m_exclude = value; }
        }
        
        /// <summary>
        /// Gets or sets the name of the obfuscation feature to be controlled.
        /// </summary>
        public string Feature
        {
            get { return m_feature; }
            set { m_feature = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating the Dotfuscator utility should remove
        /// the Obfuscation attribute after processing an assembly.
        /// </summary>
        public bool StripAfterObfuscation
        {
            get { return m_stripAfterObfuscation; }
            set { m_stripAfterObfuscation = value; }
        }
    }
}
