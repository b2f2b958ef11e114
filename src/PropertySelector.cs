/*
 * Chooses which properties of a type get processed. GetProperties takes the public instance
 * properties and drops those that ShouldSkip rejects, then stores the list in a cache that is
 * static and shared by every selector. ShouldSkip rejects a property when it is registered as
 * excluded for the type, when it carries an attribute of one of the ignored types, when it is not
 * both readable and writable, or when it is an indexer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class PropertySelector {
    private TypeMemberRegistry excludedMembers;
    private System.Collections.Generic.IList<System.Type> ignoredTypes;
    /// <summary>
    /// The cache is static, so every instance and every thread reads and fills the same
    /// PropertyCache.
    /// </summary>
    private static PropertyCache cache;
    public PropertySelector() {
    }
    internal TypeMemberRegistry GetExcludedMembers() {
		if (excludedMembers == null) excludedMembers = new TypeMemberRegistry();
		return excludedMembers;
	}
	internal void SetExcludedMembers(TypeMemberRegistry value) {
		this.excludedMembers = value;
	}
	public System.Collections.Generic.IList<System.Type> GetIgnoredTypes() {
		if (ignoredTypes == null) ignoredTypes = new List<Type>();
		return ignoredTypes;
	}
	public void SetIgnoredTypes(System.Collections.Generic.IList<System.Type> value) {
		ignoredTypes = value;
	}
	/// <summary>
	/// Results are cached by underlying type only. Whichever selector first handles a type decides
	/// its list for all later callers, regardless of their own excluded members or ignored types.
	/// </summary>
	public System.Collections.Generic.IList<PropertyInfo> GetProperties(TypeDescriptor descriptor) {
		IList<PropertyInfo> cached = GetCache().Find(descriptor.GetUnderlyingType());
		if (cached != null) return cached;
		PropertyInfo[] properties = GetPublicProperties(descriptor.GetUnderlyingType());
		List<PropertyInfo> result = new List<PropertyInfo>();
		foreach (PropertyInfo property in properties) {
			// The order of the reflected properties is kept, minus the skipped ones.
			if (ShouldSkip(descriptor, property)) continue;
			result.Add(property);
		}
		GetCache().Add(descriptor.GetUnderlyingType(), result);
		return result;
	}
	protected bool ShouldSkip(TypeDescriptor descriptor, PropertyInfo property) {
		if (GetExcludedMembers().HasMember(descriptor.GetUnderlyingType(), property.Name)) return true;
		if (HasIgnoredAttribute(property)) return true;
		// Only properties with both a getter and a setter pass, which leaves out read-only and
		// write-only properties.
		if (!property.CanRead || !property.CanWrite) return true;
		ParameterInfo[] indexParameters = property.GetIndexParameters();
		// Indexers take parameters, so they are skipped.
		if (indexParameters.Length > 0) return true;
		return false;
	}
	protected bool HasIgnoredAttribute(ICustomAttributeProvider provider) {
		bool found = false;
		// The loop stops at the first ignored attribute type found on the member. An empty ignored
		// list means nothing is skipped for attributes.
		foreach (Type attributeType in GetIgnoredTypes()) {
			object[] attributes = provider.GetCustomAttributes(attributeType, false);
			if (attributes.Length > 0) {
				found = true;
				break;
			}
		}
		return found;
	}
	protected PropertyInfo[] GetPublicProperties(Type type) {
		// Static and non-public properties are never considered.
		return type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
	}
	private static PropertyCache GetCache() {
		if (cache == null) cache = new PropertyCache();
		return cache;
	}
}
