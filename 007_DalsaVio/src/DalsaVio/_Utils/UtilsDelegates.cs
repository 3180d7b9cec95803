/*
 * Shared delegates: collection update callback, typed comparer, standard-values provider and XML
 * writer callback.
 */
using System;
using System.Collections;
using System.Xml;

namespace DalsaVio._Utils
{
    public delegate void CollectionUpdateDelegate(Object value);

    public delegate int CompareTemplateHandler<T>(T a, T b);

    public delegate ICollection CustomStandardValue();

    public delegate void ToXmlCallBack(Object sender, XmlTextWriter w);
}
