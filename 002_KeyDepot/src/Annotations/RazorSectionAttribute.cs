using System;


namespace KeyDepot.Annotations {
  /// <summary>
  /// ASP.NET RAZOR MVC Attribute
  /// 
  /// Razor attribute. Indicates that the marked parameter or method is a Razor section.
  /// Use this attribute for custom wrappers similar to
  /// <code>System.Web.WebPages.WebPageBase.RenderSection(String, Boolean)</code>.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
  public sealed class RazorSectionAttribute : Attribute { }
}
