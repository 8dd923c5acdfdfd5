namespace EvdaLor.Animation
{
    using System;

    /// <summary>
    /// Holds the resource key of an enumeration value, read through
    /// PennerDoubleAnimation.GetEnumDescription.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Description : Attribute
    {
        public Description(string AKey)
        {
            Key = AKey;
        }

        public string Key { get; private set; }
    }
}
