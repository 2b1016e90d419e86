/*
 * Turns a token into a leaf expression. Tokens other than identifiers become ConstantExpression,
 * and identifiers whose exact text is registered get their special subclass. All other identifiers
 * become IdentifierExpression, which reads a member of the target. The single instance is built in
 * the static constructor, and its table is filled once. Lookup uses the token text exactly, so
 * NAME reads IHmiObject.Name while name stays a plain member lookup.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class TerminalExpressionFactory
    {
        private static readonly TerminalExpressionFactory s_Instance;
        /// <summary>
        /// Maps each keyword to its expression type; only the private constructor fills it.
        /// </summary>
        private readonly IDictionary<string,Type> s_Types;

        static TerminalExpressionFactory()
        {
            s_Instance = new TerminalExpressionFactory();
        }

        private TerminalExpressionFactory()
        {
            s_Types = new Dictionary<string,Type>();

            RegisterType("NULL", typeof(NullExpression));
            RegisterType("DELETED", typeof(DeletedExpression));
            RegisterType("PROTOTYPE", typeof(PrototypeExpression));
            RegisterType("INTERNAL", typeof(InternalExpression));
            RegisterType("NAME", typeof(NameExpression));            
            RegisterType("HMITYPE", typeof(HmiTypeExpression));
            // Registers LANGUAGE0 through LANGUAGE31, all mapped to LanguageExpression.
            for (int i = 0; i < 32; ++i)
            {
                RegisterType("LANGUAGE" + i, typeof(LanguageExpression));
            }
            RegisterType("UNIQUEGROUPID", typeof(UniqueGroupIdExpression));
            RegisterType("PARENTPROPERTYNAME", typeof(ParentPropertyNameIdExpression));
        }

        internal static TerminalExpressionFactory Instance
        {
            get
            {
                return s_Instance;
            }
        }

        internal IExpression CreateExpression(Token token)
        {
            if (null == token)
            {
                return null;
            }
            if (TokenTypes.Identifier != token.TokenType)
            {
                return new ConstantExpression(token);
            }
            
            IExpression expression = null;
            Type type;
            if (s_Types.TryGetValue(token.Value, out type)
                && null != type)
            {
                // Non-public binding is needed because the expression constructors are internal;
                // the token is the single constructor argument.
                expression = Activator.CreateInstance(type, 
                            System.Reflection.BindingFlags.Public | 
                            System.Reflection.BindingFlags.NonPublic | 
                            System.Reflection.BindingFlags.Instance,
                            null,
                            new object[] { token },
                            null)
                            as IExpression;
            }

            if (null == expression)
            {
                expression = new IdentifierExpression(token);
            }

            return expression;
        }

        private void RegisterType(string name, Type type)
        {
            // Dictionary.Add throws on a repeated name, so each keyword can be registered only
            // once.
            s_Types.Add(name, type);
        }

    }
}
