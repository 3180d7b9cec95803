using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Interfaces
{
    /// <summary>
    /// Holds ICipherRule items: Add and Remove change the set, and GetNewValue and DoesValueExist
    /// work on rule values. Two read-only properties drive how the rules are displayed.
    /// </summary>
    public interface ICipherRuleContainer : IXmlGenerable, IXmlGenerableCollection
    {
        void Add(ICipherRule rule);
        
        void Remove(ICipherRule rule);

        string GetNewValue();

        string DisplayType { get; }

        bool ShowEncryptionKeyType { get; }
        
        bool DoesValueExist(string value);
    }
}
