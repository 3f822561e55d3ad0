/*
 * Gives an internal entry point to ListLabel's PassDataStructure, and a text form built from Core.
 */
using IxvoTia.evrilix.ListLabel12;

namespace IxvoTia.Wo5.PrintManager
{
    #region Classes

    internal sealed class OKListLabel : ListLabel
    {
        #region Methods

        internal void ExtraPassDataStructure()
        {
            PassDataStructure();
        }

        ///<inheritdoc/>
        public override string ToString()
        {
            // The result is Core formatted as text.
            return string.Format("{1}", System.Environment.NewLine, Core);
        }

        #endregion Methods
    }

    #endregion Classes
}
