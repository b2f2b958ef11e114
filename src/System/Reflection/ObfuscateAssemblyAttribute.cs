using System;

namespace System.Reflection
{
    /// <summary>
    /// Specifies that the public assembly manifest should be hidden.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    [System.Runtime.InteropServices.ComVisible(true)]
    sealed internal class ObfuscateAssemblyAttribute : Attribute
    {
        /// <summary>
        /// AttributeUsage allows one instance per assembly, and it is not inherited.
        /// </summary>
        private bool m_assemblyIsPrivate;
        private bool m_stripAfterObfuscation;

        /// <summary>
        /// Initializes a new instance of the ObfuscateAssemblyAttribute class 
        /// by using the specified value that indicates whether the attribute 
        /// affects the entire assembly.
        /// </summary>
        public ObfuscateAssemblyAttribute(bool assemblyIsPrivate)
        {
            // The strip flag defaults to true and can be changed through its property.
            // AssemblyIsPrivate is fixed by the constructor.
            m_assemblyIsPrivate = assemblyIsPrivate;
            m_stripAfterObfuscation = true;
        }


        /// <summary>
        /// Gets the value indicating whether the ObfuscateAssemblyAttribute 
        /// applies to the entire assembly or just the assembly manifest.
        /// </summary>
        public bool AssemblyIsPrivate { get { return m_assemblyIsPrivate; } }
        
        /// <summary>
        /// Gets or sets the value indicating whether the Dotfuscator utility 
        /// should remove the ObfuscateAssemblyAttribute after processing 
        /// an assembly.
        /// </summary>
        public bool StripAfterObfuscation
        {
            get { return m_stripAfterObfuscation; }
            set { m_stripAfterObfuscation = value; }
        }
    }
}
