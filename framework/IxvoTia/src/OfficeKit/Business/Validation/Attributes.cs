/*
 * Property attributes check a value and add `ValidationResult` entries to a shared collection when
 * it fails. A failure goes through `AddResult`: the dictionary overload fills the class's message
 * template, or falls back to `Message`, and the string overload then builds the result, taking its
 * description and type from the class's own metadata attributes. Each `isValid` compares the
 * collection's count before and after, so its return value shows whether this check added
 * anything.
 */
using System;

using System.Collections.Generic;





namespace IxvoTia.OfficeKit.Business.Validation

{
    [AttributeUsage( AttributeTargets.Property)]

    public abstract class ValidationAttribute: Attribute

    {

        /// <summary>
        /// Returns whether the value passed, and appends any failures to `Results` without removing
        /// earlier entries.
        /// </summary>
        public abstract bool isValid(object value, ValidationResultCollection Results);



        protected void AddResult(ValidationResultCollection Results, string Message)

        {

            ValidationResult Res = new ValidationResult();

            Res.TypeOfValidation = ValidationResult.ValidationType.Rule;

            // Without a description attribute the result keeps empty text and the `Rule` type.
            Res.ValidationDescription = string.Empty;

            Res.Message = Message;



            // `GetType()` is the runtime subclass, and `inherit` is false, so only attributes
            // declared on that exact class count. A subclass without its own metadata gets the
            // defaults, even if its base class has metadata.
            foreach (Attribute attr in new List<object>(GetType().GetCustomAttributes(typeof(ValidationDescriptionAttribute), false)))

            {

                Res.ValidationDescription = ((ValidationDescriptionAttribute)attr).Description;

            }



            foreach (Attribute attr in new List<object>(GetType().GetCustomAttributes(typeof(ValidationTypeAttribute), false)))

            {

                Res.TypeOfValidation = ((ValidationTypeAttribute)attr).TypeOfValidation;

            }



            Results.Add(Res);

        }



        protected virtual string Message

        {

            // The fallback text is the full type name followed by " failed!".
            get { return GetType().ToString() + " failed!"; }

        }



        protected void AddResult(ValidationResultCollection Results, Dictionary<string, string> Parameters)

        {

            // Only the first message attribute is used; the `return` skips the fallback below.
            foreach (Attribute attr in new List<object>(GetType().GetCustomAttributes(typeof(ValidationMessageAttribute), false)))

            {

                string Message = ((ValidationMessageAttribute)attr).CreateMessage(Parameters);

                AddResult(Results, Message);

                return;

            }

            AddResult(Results, Message);

        }

    }





    [AttributeUsage( AttributeTargets.Property)]

    [ValidationDescriptionAttribute("Test auf maximal zulässige Länge")]

    [ValidationTypeAttribute(ValidationResult.ValidationType.StrictRule)]

    [ValidationMessageAttribute("Die aktuelle Länge ist [Len]. Zulässig ist jedoch nur [maxLen].")]

    public sealed class MaxLengthValidationAttribute: ValidationAttribute

    {

        /// <summary>
        /// The -1 here is always replaced by the constructor.
        /// </summary>
        private int theMaxLength = -1;



        public MaxLengthValidationAttribute(int MaxLength)

        {

            theMaxLength = MaxLength;

        }



        public override bool isValid(object value, ValidationResultCollection Results)

        {

            // The count taken before checking lets the return value show whether this call added a
            // result.
            int Cnt = Results.Count;

            if (value is string)

            {

                // A length equal to the maximum passes. For example, a 12-character string with a
                // maximum of 10 adds one result, with Len=12 and maxLen=10 filled into the
                // template.
                if (((string)value).Length > theMaxLength)

                {

                    Dictionary< string, string> Params = new Dictionary<string,string>();

                    Params.Add("Len", ((string)value).Length.ToString());

                    Params.Add("maxLen", theMaxLength.ToString());

                    this.AddResult(Results, Params);

                }

            }

            else if (value is System.Collections.ICollection)

            {

                // A value that implements non-generic `ICollection` is handled here, so the
                // `ICollection<object>` branch below only sees values that lack it.
                if (((System.Collections.ICollection)value).Count > theMaxLength)

                {

                    Dictionary< string, string> Params = new Dictionary<string,string>();

                    Params.Add("Len", ((System.Collections.ICollection )value).Count.ToString());

                    Params.Add("maxLen", theMaxLength.ToString());

                    this.AddResult(Results, Params);

                }

            }

            else if (value is ICollection<object>)

            {

                if (((ICollection<object >)value).Count > theMaxLength)

                {

                    Dictionary< string, string> Params = new Dictionary<string,string>();

                    Params.Add("Len", ((ICollection <object >)value).Count.ToString());

                    Params.Add("maxLen", theMaxLength.ToString());

                    this.AddResult(Results, Params);

                }

            } else if (value != null)

            {

                ValidationResult Res = new ValidationResult();

                Res.Message = "Validation failed! Wrong DataType for this kind of Validation!";

                // A value of an unsupported type adds a `Hint` result. It still makes `isValid`
                // return false, because the count grew.
                Res.TypeOfValidation = ValidationResult.ValidationType.Hint;

                Res.ValidationDescription = "Test for maximum Length";

                Results.Add(Res);

            }

            return Cnt >= Results.Count;

        }



    }





    [AttributeUsage( AttributeTargets.Property)]

    [ValidationDescriptionAttribute("Test auf vorhandenes Feld")]

    [ValidationTypeAttribute(ValidationResult.ValidationType.StrictRule)]

    [ValidationMessageAttribute("Das Feld muss vorhanden sein!")]

    public class NotNullValidationAttribute: ValidationAttribute

    {

        public override bool isValid(object value, ValidationResultCollection Results)

        {

            // `DBNull.Value` counts as missing as well as null.
            if ((value != null) && (value != DBNull.Value))

            {

                return true;

            }



            // The empty dictionary is enough, because this class's template has no placeholders.
            this.AddResult(Results, new Dictionary<string,string>());

            return false;

        }

    }





    [AttributeUsage( AttributeTargets.Property)]

    [ValidationDescriptionAttribute("Test auf vorhandenen Inhalt")]

    [ValidationTypeAttribute(ValidationResult.ValidationType.StrictRule)]

    [ValidationMessageAttribute("Der Inhalt darf nicht leer sein!")]

    public sealed class NotNullNotEmptyValidationAttribute : NotNullValidationAttribute

    {

        public override bool isValid(object value, ValidationResultCollection Results)

        {

            int Cnt = Results.Count;



            // The base check adds its result through this instance, so a null failure uses this
            // class's own description and message, not the base class's.
            if (base.isValid(value, Results))

            {

                if (value is string)

                {

                    // Only an exact empty string fails; whitespace-only text passes.
                    if ((string)value == string.Empty)

                    {

                        this.AddResult(Results, new Dictionary<string,string>());

                    }

                }



                else if (value is System.Collections.ICollection)

                {

                    if (((System.Collections.ICollection)value).Count == 0)

                    {

                        this.AddResult(Results, new Dictionary<string,string>());

                    }

                }



                // This is an else-if, so a value that is both an empty ICollection and an
                // ICollection<object> adds only one result.
                else if (value is ICollection<object>)

                {

                    if (((ICollection<object>)value).Count == 0)

                    {

                        this.AddResult(Results, new Dictionary<string, string>());

                    }

                }

            }

            // True only if neither the null check nor the empty check added a result.
            return Cnt >= Results.Count;

        }

    }

}
