/*
 * Wraps an Inventor Parameter for iLogic scripts. IsKey and ExposedAsProperty pass straight
 * through, while Expression and Comment are guarded. The units string is cached in the constructor
 * and used to reject expressions on text or boolean parameters. Parameter-type checks block
 * setting expressions or comments on some kinds of parameter. Any failure from Inventor while
 * setting an expression is rethrown as an ArgumentException that wraps the original error.
 */
using Inventor;
using System;

namespace Autodesk.iLogic.Runtime
{
   /// <summary>
   /// The implementation of <see cref="Autodesk.iLogic.Interfaces.IParameterData"/> to be used by iLogic scripts.
   /// </summary>
   public class ParameterData : Autodesk.iLogic.Interfaces.IParameterData
   {

      /// <summary>
      /// The <see cref="Parameter"/> object.
      /// </summary>
      Parameter _param;

      /// <summary>
      /// The cached <see cref="Parameter.Units"/> value, used in error checking.
      /// </summary>
      string _units;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="param">The <see cref="Parameter"/> object.</param>
      public ParameterData(Parameter param)
      {
         if (param == null)
         {
            throw new ArgumentNullException(nameof(param));
         }
         _param = param;
         // Units are read only once, here. Later checks compare this cached string, so a change to
         // the parameter's units after construction is not seen.
         _units = param.Units;
      }

      /// <summary>
      /// Throws for text and boolean parameters by exact, case-sensitive comparison with the cached
      /// units string; any other units pass.
      /// </summary>
      void ExpressionNumericRequired()
      {
         if ("Text" == _units)
         {
            throw new InvalidOperationException(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.ExpressionNotOnTextParameter);
         }
         if ("Boolean" == _units)
         {
            throw new InvalidOperationException(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.ExpressionNotOnBooleanParameter);
         }
      }


      /// <summary>
      /// Base, level-of-detail and table-row parameters refuse a new expression; the error message
      /// includes the type enum value.
      /// </summary>
      void TestSetExpressionParameterType()
      {
         var type = _param.ParameterType;
         if (ParameterTypeEnum.kBaseParameter == type ||
             ParameterTypeEnum.kLevelOfDetailParameter == type ||
             ParameterTypeEnum.kTableRowParameter == type)
         {
            throw new InvalidOperationException(
               string.Format(
                  Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.ExpressionNotOnValidParameterType,
                  type));
         }
      }

      /// <summary>
      /// The <see cref="Inventor.Parameter.Expression"/> value.
      /// </summary>
      public string Expression
      {
         get
         {
            // Reading also goes through the units check, so getting Expression on a text parameter
            // throws instead of returning a string.
            ExpressionNumericRequired();
            return _param.Expression;
         }
         set
         {
            // The checks run in this order: units, then type, then empty value. So a text
            // parameter reports the units error even when the new value is empty.
            ExpressionNumericRequired();
            TestSetExpressionParameterType();
            // Null, empty or whitespace values such as "  " are rejected before Inventor sees
            // them.
            if (string.IsNullOrWhiteSpace(value))
            {
               throw new ArgumentException(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.ExpressionCannotBeEmpty);
            }
            try
            {
               _param.Expression = value;
            }
            catch (Exception ex)
            {
               // Any exception from Inventor, such as an unparseable expression, becomes an
               // ArgumentException with the original as its inner exception.
               throw new ArgumentException(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.ExpressionNotValid, ex);
            }
         }
      }

      /// <summary>
      /// The <see cref="Inventor.Parameter.IsKey"/> value.
      /// </summary>
      public bool IsKey
      {
         get
         {
            return _param.IsKey;
         }
         set
         {
            _param.IsKey = value;
         }
      }

      /// <summary>
      /// The <see cref="Inventor.Parameter.ExposedAsProperty"/> value.
      /// </summary>
      public bool ExposedAsProperty
      {
         get
         {
            return _param.ExposedAsProperty;
         }
         set
         {
            _param.ExposedAsProperty = value;
         }
      }

      /// <summary>
      /// Unlike the expression check, this one lets table-row parameters take a comment.
      /// </summary>
      void TestSetCommentParameterType()
      {
         var type = _param.ParameterType;
         if (
            ParameterTypeEnum.kBaseParameter == type ||
            ParameterTypeEnum.kLevelOfDetailParameter == type
            )
         {
            throw new InvalidOperationException(
               string.Format(
                  Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.CommentNotOnValidParameterType,
                  type));
         }
      }

      /// <summary>
      /// The <see cref="Inventor.Parameter.Comment"/> value.
      /// </summary>
      public string Comment
      {
         get
         {
            // Only setting a comment checks the parameter type; reading one has no check.
            return _param.Comment;
         }
         set
         {
            TestSetCommentParameterType();
            _param.Comment = value;
         }
      }
   }
}
