namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Feste Auswahlwerte, die mehrere Teile teilen.
    /// </summary>
    public static class GlobalContainers
    {
        /// <summary>
        /// Bewertung einer Person (PersonBewertung_FixedChoiceID): 1 gut, 2 auffällig, 3 gesperrt.
        /// </summary>
        public enum APersonBewertung
        {
            peBoty_Good_ = 1,
            peBoty_Warning_ = 2,
            peBoty_Stop_ = 3,
        }
    }
}
