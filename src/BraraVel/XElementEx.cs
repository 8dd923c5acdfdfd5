namespace BraraVel {
  using System;
  using System.Xml.Linq;

  public static class XElementEx {

    /// <summary>
    /// Gets whether element has the attribute.
    /// </summary>
    /// <returns>Whether element has the attribute.</returns>
    /// <param name="Element">The XElement from which to get the attribute.</param>
    /// <param name="AttrName">The name of the attribute.</param>
    public static bool HasAttr(this XElement Element, string AttrName) {
      return Element.Attribute(AttrName) != null;
    }

    /// <summary>
    /// Gets the value of the attribute with the given name from the XElement.
    /// </summary>
    /// <returns>The value of the attribute or DefaultValue if the attribute does not exist.</returns>
    /// <param name="Element">The XElement from which to get the attribute.</param>
    /// <param name="AttrName">The name of the attribute.</param>
    /// <param name="DefaultValue">Default value.</param>
    public static string GetAttr(this XElement Element, string AttrName, string DefaultValue) {
      var a = Element.Attribute(AttrName);
      return (a == null) ? DefaultValue : a.Value;
    }

    /// <summary>
    /// Gets the value of the attribute with the given name from the XElement.
    /// </summary>
    /// <returns>The value of the attribute or an empty string if the attribute does not exist.</returns>
    /// <param name="Element">The XElement from which to get the attribute.</param>
    /// <param name="AttrName">The name of the attribute.</param>
    public static string GetAttr(this XElement Element, string AttrName) {
      // Callers cannot tell a missing attribute from an empty one.
      return Element.GetAttr(AttrName, "");
    }

    /// <summary>
    /// Gets the value of the attribute at the given path from the XElement.
    /// </summary>
    /// <returns>The attribute value.</returns>
    /// <param name="Element">The XElement from which to get the attribute.</param>
    /// <param name="AttrPath">
    /// Attribute path. A path consists of child element names followed by an attribute name
    /// (with the last two separated by a "."). For example, Slides.Slide.Properties.Advance.
    /// </param>
    /// <param name="DefaultValue">Default value.</param>
    public static string GetAttrByPath(this XElement Element, string AttrPath, string DefaultValue) {
      // A null element gives DefaultValue instead of throwing.
      if (Element != null) {
        // Every part but the last names a child element; the last names an attribute. Only the
        // first matching child is followed at each step.
        var s = AttrPath.Split(PathSeparators);
        var e = Element;
        // A single-part path reads the attribute straight from Element.
        for (var i = 0; i < s.Length - 1; i++) {
          e = e.Element(s[i]);
          if (e == null) return DefaultValue;
        }
        var n = s[s.Length - 1];
        var a = e.Attribute(n);
        if (a != null) return a.Value;
      }
      return DefaultValue;
    }

    /// <summary>
    /// Gets the value of the attribute at the given path from the XElement.
    /// </summary>
    /// <returns>The attribute value or an empty string if the attribute path does not lead to an attribute.</returns>
    /// <param name="Element">The XElement from which to get the attribute.</param>
    /// <param name="AttrPath">
    /// Attribute path. A path consists of child element names followed by an attribute name
    /// (with the last two separated by a "."). For example, Slides.Slide.Properties.Advance.
    /// </param>
    public static string GetAttrByPath(this XElement Element, string AttrPath) {
      return Element.GetAttrByPath(AttrPath, "");
    }

    /// <summary>
    /// Gets the child XElement at the given path from the XElement.
    /// </summary>
    /// <returns>The child XElement.</returns>
    /// <param name="Element">The XElement from which to get the child XElement.</param>
    /// <param name="ElementPath">
    /// Element path. A path consists of child element names separated by ".".
    /// For example, Slides.Slide.Properties.
    /// </param>
    public static XElement GetElementByPath(this XElement Element, string ElementPath) {
      // Unlike the attribute version, every part is an element name; a null element or a missing
      // step gives null.
      XElement Result = null;
      if (Element != null) {
        var s = ElementPath.Split(PathSeparators);
        var e = Element;
        for (var i = 0; i < s.Length; i++) {
          e = e.Element(s[i]);
          if (e == null) return null;
        }
        Result = e;
      }
      return Result;
    }

    // Path Separators
    static char[] PathSeparators = new char[] { '.' };
  }
}
