using strange.extensions.injector.api;
using System;
using UnityEngine;
/// <summary>
/// Declares a class to be implicitly bound.
/// </summary>
[AttributeUsage(AttributeTargets.Class,
AllowMultiple = true, Inherited = true)]
public class Implements : System.Attribute
{
    /// <summary>
    /// With no arguments, DefaultInterface and Name stay null and Scope keeps its default.
    /// </summary>
    public Implements() : base()
    {
    }

    /// <summary>
    /// 基本
    /// </summary>
    /// <param name="scope"></param>
    public Implements(InjectionBindingScope scope)
    {
        Scope = scope;
    }

    /// <summary>
    /// 参数是类型
    /// </summary>
    /// <param name="t"></param>
    /// <param name="scope"></param>
    public Implements(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT) : base()
    {
        DefaultInterface = t;
        Scope = scope;
    }

    /// <summary>
    /// 基础+名称
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="name"></param>
    public Implements(InjectionBindingScope scope, object name)
    {
        Scope = scope;
        Name = name;
    }

    /// <summary>
    /// 参数是类型+名称
    /// </summary>
    /// <param name="t"></param>
    /// <param name="scope"></param>
    /// <param name="name"></param>
    public Implements(Type t, InjectionBindingScope scope, object name) : base()
    {
        DefaultInterface = t;
        Name = name;
        Scope = scope;
    }
    /// <summary>
    /// An optional name of the binding.
    /// </summary>
    public object Name { get; set; }
    /// <summary>
    /// The type for which the annotated is an implementation.
    /// </summary>
    public Type DefaultInterface { get; set; }
    /// <summary>
    /// The optional scope of resource which to inject
    /// </summary>
    public InjectionBindingScope Scope { get; set; }
}
/// <summary>
/// Signifies the interface to which a bind should reference should the implementation not be explicitly stated.
/// </summary>
[AttributeUsage(AttributeTargets.Interface,
AllowMultiple = false, Inherited = true)]
public class ImplementedBy : System.Attribute
{
    /// <summary>
    /// Specifies that for which a bind refers to when not provided by the explicity binding.
    /// </summary>
    /// <param name="t">The implementation class.</param>
    /// <param name="scope">The binding scope.</param>
    public ImplementedBy(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT) : base()
    {
        DefaultType = t;
        Scope = scope;
    }
    /// <summary>
    /// The type for which the annotated is an implementation.
    /// </summary>
    public Type DefaultType { get; set; }
    /// <summary>
    /// The optional scope of resource which to inject
    /// </summary>
    public InjectionBindingScope Scope { get; set; }
}
/// <summary>
/// Provides the functionality for classes that self-define their Mediator.
/// </summary>
[AttributeUsage(AttributeTargets.Class,
AllowMultiple = true, Inherited = true)]
public class MediatedBy : System.Attribute
{

    /// <summary>
    /// Define a class as a View.
    /// </summary>
    public MediatedBy(Type t) : base()
    {
        MediatorType = t;
    }

    /// <summary>
    /// The Type of the Imediator of this View.
    /// </summary>
    public Type MediatorType { get; set; }

}

/// <summary>
/// Provides the functionality for classes that self-define their View.
/// </summary>
[AttributeUsage(AttributeTargets.Class,
AllowMultiple = false, Inherited = true)]
public class Mediates : System.Attribute
{

    /// <summary>
    /// Define a class as a Mediator based on its View.
    /// </summary>
    public Mediates(Type t) : base()
    {
        ViewType = t;
    }

    /// <summary>
    /// The Type of the View that this Mediator mediates.
    /// </summary>
    public Type ViewType { get; set; }

}
/// <summary>
/// Class member attribute for resource "injections".
/// </summary>
[AttributeUsage(AttributeTargets.Property,
AllowMultiple = false, Inherited = true)]
public class Inject : System.Attribute
{

    public Inject() : base() { }
    /// <summary>
    /// 申请一个名称
    /// </summary>
    /// <param name="n"></param>
    public Inject(object n) : base()
    {
        name = n;
    }
    /// <summary>
    /// An optional name to use when matching resources.
    /// </summary>
    public object name { get; set; }

}
/// <summary>
/// Parameter attribute for named resource "injections".
/// </summary>
[AttributeUsage(AttributeTargets.Parameter,
AllowMultiple = false, Inherited = false)]
public class Name : System.Attribute
{

    public Name(object n) : base()
    {
        name = n;
    }
    /// <summary>
    /// An optional name to use when matching resources.
    /// </summary>
    public object name { get; set; }

}
/// <summary>
/// Defines the constructor that will be used by the injector for a given type.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor,
AllowMultiple = false, Inherited = true)]
public class Construct : System.Attribute
{

    public Construct() : base()
    {

    }

}
/// <summary>
/// Defines the PostConstruct method that will be executed after injection occurs.
/// 构造函数后执行的方法
/// </summary>
[AttributeUsage(AttributeTargets.Method,
AllowMultiple = false, Inherited = true)]
public class PostConstruct : System.Attribute
{
    /// <summary>
    /// 基础构造
    /// </summary>
    public PostConstruct() : base()
    {
    }
    /// <summary>
    /// 在构造时确定优先级
    /// </summary>
    /// <param name="p"></param>
    public PostConstruct(int p) : base()
    {
        priority = p;
    }
    /// <summary>
    /// The order of running a Method if more than one. Having multiple PostConstruct methods in the same class won't work without this. Lesser numbers run first.
    /// </summary>
    public int priority { get; set; }

}
/// <summary>
/// Defines the destroy method that will be executed when the object is destroyed by its context.
/// </summary>
[AttributeUsage(AttributeTargets.Method,
AllowMultiple = false, Inherited = true)]
public class Deconstruct : System.Attribute
{
    public Deconstruct() : base()
    {
    }
}
/// <summary>
/// Defines the Event that a method listens too.
/// </summary>
[AttributeUsage(AttributeTargets.Method,
AllowMultiple = false, Inherited = true)]
public class ListensTo : System.Attribute
{
    public ListensTo() : base() { }

    public ListensTo(Type t) : base()
    {
        type = t;
    }

    /// <summary>
    /// The event type
    /// </summary>
    public Type type { get; set; }
}
