/*
 * Defines the class-level metadata that a validation attribute carries: a description, a result
 * type and a message template. The template's `[Name]` placeholders are filled from a
 * name-to-value dictionary by a short-lived `ParameterInsertString`, whose regex callback reads
 * that dictionary.
 */
using System;

using System.Collections.Generic;



using System.Text.RegularExpressions;



namespace IxvoTia.OfficeKit.Business.Validation

{
        /// <summary>
        /// Common base for the metadata attributes, so they can be told apart from the validating
        /// attributes they decorate.
        /// </summary>
        public abstract class ValidationInfoAttribute: Attribute

        {



        }





        [AttributeUsage( AttributeTargets.Class)]

        public sealed class ValidationDescriptionAttribute: ValidationInfoAttribute

        {

            private string  _Description ;

            public string  Description

            {

                get { return _Description ; }

                private set { _Description = value; }

            }



            /// <summary>
            /// The description is copied into each result added by `ValidationAttribute.AddResult`.
            /// </summary>
            public ValidationDescriptionAttribute(string Description)

            {

                this.Description = Description;

            }



        }



        [AttributeUsage( AttributeTargets.Class)]

        public sealed class ValidationTypeAttribute: ValidationInfoAttribute

        {

            private ValidationResult.ValidationType _TypeOfValidation;

            public ValidationResult.ValidationType TypeOfValidation

            {

                get { return _TypeOfValidation; }

                private set { _TypeOfValidation = value; }

            }



            /// <summary>
            /// Overrides the default `Rule` type that `AddResult` gives results.
            /// </summary>
            public ValidationTypeAttribute(ValidationResult.ValidationType TypeOfValidation)

            {

                this.TypeOfValidation = TypeOfValidation;

            }



        }





        [AttributeUsage( AttributeTargets.Class)]

        public sealed class ValidationMessageAttribute: ValidationInfoAttribute

        {

            private int ParamterCnt;



            private string _Message;

            public string Message

            {

                get { return _Message; }

            }





            /// <summary>
            /// The template is stored unchanged; placeholders are resolved only when
            /// `CreateMessage` runs.
            /// </summary>
            public ValidationMessageAttribute(string Message)

            {

                MatchCollection mat = CntParameters.Matches(Message);

                ParamterCnt = mat.Count;

                _Message = Message;

            }





            /// <summary>
            /// Each `[Name]` is replaced by its value, and unknown names become empty text; for
            /// example, "Len [Len]/[maxLen]" with Len=12 and maxLen=10 gives "Len 12/10". A new
            /// helper is built per call, so calls never share its dictionary field.
            /// </summary>
            public string CreateMessage(Dictionary<string,string> Parameters)

            {

                return new ParameterInsertString(_Message, InsertParameters, Parameters).Result;

            }





            /// <summary>
            /// Both regexes match a bracket pair with no `]` inside, so "[]" matches with an empty
            /// name.
            /// </summary>
            static Regex CntParameters = new Regex(@"\[[^\]]*\]");



            static Regex InsertParameters = new Regex(@"\[(?<Name>[^\]]*)\]", RegexOptions.Singleline);

        }



    internal sealed class ParameterInsertString

    {

        private Dictionary<string, string> Parameters;

        private string _Result;

        public string Result

        {

            get { return _Result; }

            private set { _Result = value; }

        }



        public ParameterInsertString(string Input, Regex Finder, Dictionary<string, string> Parameters)

        {

            // `Replacer` runs as a callback with only the match, so it reads the dictionary
            // through this field; the field is cleared once the replace is done.
            this.Parameters = Parameters;

            Result = Finder.Replace(Input, new MatchEvaluator(Replacer));

            this.Parameters = null;

        }





        private string Replacer(Match m)

        {

            string Parameter = m.Groups["Name"].Value;



            // An empty placeholder such as "[]" is removed from the output.
            if (string.IsNullOrEmpty(Parameter))

            {

                return string.Empty;

            }



            if (Parameters.ContainsKey(Parameter))

                return Parameters[Parameter];

            else

            {

                return string.Empty;

            }



        }
    }

}
