using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VBIDE
{
    #region TypeLibs

    /// <summary>
    /// Default interface of the property collection; PropertiesClass implements it.
    /// </summary>
    public interface _Properties
    {
    }

    /// <summary>
    /// Coclass interface of the property collection, implemented by PropertiesClass.
    /// </summary>
    public interface Properties : _Properties
    {
    }

    /// <summary>
    /// One property of a component, as Properties.Item returns it.
    /// </summary>
    public interface Property
    {
    }

    /// <summary>
    /// Default interface of the members collection; MembersClass implements it.
    /// </summary>
    public interface _Members
    {
    }

    /// <summary>
    /// Coclass interface of the members collection, implemented by MembersClass; Member.Collection
    /// returns it.
    /// </summary>
    public interface Members : _Members
    {
    }

    /// <summary>
    /// The root object of the extensibility model, as Member.VBE returns it.
    /// </summary>
    public interface VBE
    {
    }

    /// <summary>
    /// The IDE application object, as MenuItems.Application returns it.
    /// </summary>
    public interface Application
    {
    }

    /// <summary>
    /// What kind of member a Member is.
    /// </summary>
    public enum vbext_MemberType
    {
        vbext_mt_Method = 1,
        vbext_mt_Property = 2,
        vbext_mt_Variable = 3,
        vbext_mt_Event = 4,
        vbext_mt_Const = 5,
    }

    /// <summary>
    /// Where a Member can be seen from.
    /// </summary>
    public enum vbext_Scope
    {
        vbext_Private = 1,
        vbext_Public = 2,
        vbext_Friend = 3,
    }

    /// <summary>
    /// Default interface of a menu line; MenuLineClass implements it.
    /// </summary>
    public interface _MenuLine
    {
    }

    /// <summary>
    /// The .NET event surface of MenuLineEvents; MenuLineClass implements it, and a sink connected
    /// through ConnectEvents receives AfterClick.
    /// </summary>
    [ComVisible(false)]
    public interface MenuLineEvents_Event
    {
    }

    /// <summary>
    /// Coclass interface of a menu line, implemented by MenuLineClass; MenuItems.Add returns it.
    /// </summary>
    public interface MenuLine : _MenuLine, MenuLineEvents_Event
    {
    }

    /// <summary>
    /// A nested menu, as MenuItems.AddMenu returns it.
    /// </summary>
    public interface SubMenu
    {
    }

    /// <summary>
    /// Default interface of a project template; ProjectTemplateClass implements it.
    /// </summary>
    public interface _ProjectTemplate
    {
    }

    /// <summary>
    /// The .NET event surface of ProjectTemplateEvents; ProjectTemplateClass implements it, and a
    /// sink connected through ConnectEvents receives CheckIn, CheckOut, Fetch and UncheckOut.
    /// </summary>
    [ComVisible(false)]
    public interface ProjectTemplateEvents_Event
    {
    }

    /// <summary>
    /// Coclass interface of a project template, implemented by ProjectTemplateClass.
    /// </summary>
    public interface ProjectTemplate : _ProjectTemplate, ProjectTemplateEvents_Event
    {
    }

    /// <summary>
    /// A component of a project, as ProjectTemplate.RemoveComponent takes it.
    /// </summary>
    public interface Component
    {
    }

    /// <summary>
    /// A form template, as ProjectTemplate.AddFormTemplate and AddMDIFormTemplate return it.
    /// </summary>
    public interface FormTemplate
    {
    }

    /// <summary>
    /// A project of the IDE, as the data form wizard's extension builds into it.
    /// </summary>
    public interface VBProject
    {
    }

    /// <summary>
    /// A component of a VBProject, such as the data form the wizard builds.
    /// </summary>
    public interface VBComponent
    {
    }

    #endregion TypeLibs
}
