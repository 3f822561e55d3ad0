using System.Collections.Generic;
using System.Threading;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Logic
{
    /// <summary>
    /// Findet Zugriffe, die nicht direkt in einer Quelle stehen, sondern unter einer Property der
    /// Quelle, deren Wert selbst ein Geschäftsobjekt ist (z.B. "Kunde.Adresse.Ort"). Die Namen der
    /// Kindzugriffe beginnen mit dem Pfad ihrer Mutter-Property.
    /// </summary>
    internal static class BusinessLogicFactory
    {
        /// <summary>
        /// Sucht die Property Name in Source oder, über die Mutter-Properties, deren Kindzugriffen.
        /// Null, wenn es sie nicht gibt.
        /// </summary>
        internal static IPropertyAccess FindChildPropertyAccess(IPropertyAccessCollection Source, string Name, ReaderWriterLock BLSync)
        {
            if (Source == null || string.IsNullOrEmpty(Name))
                return null;
            if (Source.Contains(Name))
                return Source[Name];
            foreach (IBusinessTypeDescriptor Parent in GetParents(Source, Name, BLSync))
            {
                foreach (IPropertyAccessCollection Children in GetChildProperties(Parent))
                {
                    IPropertyAccess Found = FindChildPropertyAccess(Children, Name, BLSync);
                    if (Found != null)
                        return Found;
                }
            }
            return null;
        }

        /// <summary>
        /// Sucht das Ereignis Name in Events oder in den Ereignissen der Mutter-Properties aus
        /// Properties (rekursiv). Null, wenn es es nicht gibt.
        /// </summary>
        internal static IEventAccess FindChildEventAccess(IEventAccessCollection Events, IPropertyAccessCollection Properties, string Name, ReaderWriterLock BLSync)
        {
            if (string.IsNullOrEmpty(Name))
                return null;
            if (Events != null && Events.Contains(Name))
                return Events[Name];
            if (Properties == null)
                return null;
            foreach (IBusinessTypeDescriptor Parent in GetParents(Properties, Name, BLSync))
            {
                IEventAccessCollection ChildEvents = Parent.GetEvents();
                foreach (IPropertyAccessCollection Children in GetChildProperties(Parent))
                {
                    IEventAccess Found = FindChildEventAccess(ChildEvents, Children, Name, BLSync);
                    if (Found != null)
                        return Found;
                    ChildEvents = null;
                }
            }
            return null;
        }

        private static IEnumerable<IPropertyAccessCollection> GetChildProperties(IBusinessTypeDescriptor Parent)
        {
            yield return Parent.GetProperties();
            yield return Parent.GetDetailProperties();
            yield return Parent.GetChoiceProperties();
        }

        /// <summary>
        /// Die Properties aus Source, deren Name ein Pfadanfang von Name ist ("A" und "A.B" für
        /// "A.B.C") und die Kindzugriffe beschreiben. Sie erhalten die Sperre der Geschäftslogik,
        /// weil ihre Kinder den Besitzer über den Wert der Mutter lesen.
        /// </summary>
        private static IEnumerable<IBusinessTypeDescriptor> GetParents(IPropertyAccessCollection Source, string Name, ReaderWriterLock BLSync)
        {
            for (int Dot = Name.IndexOf('.'); Dot > 0; Dot = Name.IndexOf('.', Dot + 1))
            {
                string Prefix = Name.Substring(0, Dot);
                if (!Source.Contains(Prefix))
                    continue;
                IPropertyAccess Parent = Source[Prefix];
                IBusinessTypeDescriptor Descriptor = Parent as IBusinessTypeDescriptor;
                if (Descriptor == null)
                    continue;
                if (BLSync != null)
                    Parent.SetBusinessLogicSync(BLSync);
                yield return Descriptor;
            }
        }
    }
}
