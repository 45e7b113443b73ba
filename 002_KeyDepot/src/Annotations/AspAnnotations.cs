using System;


namespace KeyDepot.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute
    ///
    /// When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC controller name.
    /// E.g. <code>[ActionName("Foo")]</code>. When applied to a method,
    /// the MVC controller name is calculated implicitly from the context.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper, String, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcControllerAttribute : Attribute
    {
        /// <summary>
        /// Leaves AnonymousProperty unset; this form suits use on a method, where the controller
        /// name comes from the context.
        /// </summary>
        public AspMvcControllerAttribute() { }
        /// <summary>
        /// For use on an attribute parameter. The given string is stored as it stands, with no
        /// check.
        /// </summary>
        public AspMvcControllerAttribute([NotNull] string anonymousProperty)
        {
            AnonymousProperty = anonymousProperty;
        }

        /// <summary>
        /// The private setter fixes the value once the attribute is constructed, as attribute
        /// instances are built from their constructor arguments.
        /// </summary>
        [NotNull]
        public string AnonymousProperty { get; private set; }
    }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC Master.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Controller.View(String, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC view.
    /// Use this attribute for custom wrappers similar to <code>System.Web.Mvc.Controller.View(Object)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC partial view.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Html.RenderPartialExtensions.RenderPartial(HtmlHelper, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Allows disables inspection for MVC views within a class or a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC display template.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Html.DisplayExtensions.DisplayForModel(HtmlHelper, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC editor template.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Html.EditorExtensions.EditorForModel(HtmlHelper, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC template.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.ComponentModel.DataAnnotations.UIHintAttribute(System.String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter of an attribute indicates, that this parameter is an MVC view.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Controller.View(String, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute { }

    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// When applied to a parameter, indicates that the parameter is an MVC action.
    /// If applied to a method, the MVC action name is calculated
    /// implicitly from the context. Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper, String)</code>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute { }
}
