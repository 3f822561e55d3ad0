/*
 * Attribute for fields that tags each field with one integer filter code. The code is given
 * directly or taken from a MandantNeuWizardAllowance value cast to int, and FilterCode reads it
 * back.
 */
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)] 
    sealed class FilterAttribute : Attribute
    {
        private readonly int filterCode;
    
        public FilterAttribute(int FilterCode) 
        {
            this.filterCode = FilterCode;
        }

        public FilterAttribute(MandantNeuWizardAllowance Allowance)
            : this((int)Allowance)
        {
        }

        public int FilterCode
        {
            get { return this.filterCode; }
        }
    }
}
