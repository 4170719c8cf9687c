using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal class ImageResources
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal ImageResources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            if (resourceMan == null)
            {
                resourceMan = CreateResourceManager("RalroRa.Core.Properties.Resources", GetAssembly(GetTypeOf(typeof(ImageResources).TypeHandle)));
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get { return resourceCulture; }
        set { resourceCulture = value; }
    }

    internal static Bitmap Image
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (Bitmap)GetResourceObject(ResourceManager, "Symbol_16x16", resourceCulture); }
    }

    internal static Type GetTypeOf(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }

    internal static Assembly GetAssembly(Type type)
    {
        return type.Assembly;
    }

    internal static ResourceManager CreateResourceManager(string baseName, Assembly assembly)
    {
        return new ResourceManager(baseName, assembly);
    }

    internal static object GetResourceObject(ResourceManager manager, string name, CultureInfo culture)
    {
        return manager.GetObject(name, culture);
    }
}
