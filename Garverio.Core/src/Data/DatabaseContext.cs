using Garverio.Core.App_LocalResource;
using Garverio.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Reflection;
using System.Transactions;

namespace Garverio.Core.Data
{
    public static class DatabaseContext
    {
        private static void SetTransactionManagerField(string fieldName, object value)
        {
            // Reflection on private static fields of TransactionManager; this throws if a field
            // with that name does not exist in the running framework.
            typeof(TransactionManager).GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Creates the transaction scope.
        /// </summary>
        /// <param name="timeout">The timeout of the transaction.</param>
        public static TransactionScope CreateTransactionScope(TimeSpan timeout)
        {
            // Override machine transaction timeout setting to the custom desired timeout.
            SetTransactionManagerField("_cachedMaxTimeout", true);
            // The machine-wide maximum caps any scope timeout, so it is overwritten first; the
            // change is process wide and affects every later transaction.
            SetTransactionManagerField("_maximumTimeout", timeout);
            // RequiresNew always starts a separate transaction, even inside an ambient one.
            return new TransactionScope(TransactionScopeOption.RequiresNew, timeout);
        }

        /// <summary>
        /// Validates the user context.
        /// </summary>
        /// <param name="validationsErrors">The validations errors.</param>
        public static void ValidateContext(IEnumerable<DbEntityValidationResult> validationsErrors)
        {
            // Null means no errors; otherwise the first entity with errors throws, and later
            // entities are never looked at.
            if (validationsErrors == null)
                return;

            string message = "";

            // Retrieve the error messages as a list of strings.
            foreach (var entityValidationResults in validationsErrors)
            {
                message = String.Format(LanguageResource.Error002, entityValidationResults.Entry.Entity.GetType().Name, entityValidationResults.Entry.State) + Environment.NewLine;
                foreach (var validationError in entityValidationResults.ValidationErrors)
                {
                    // Each property error is added to the message, one per line.
                    message += String.Format(LanguageResource.Error003, validationError.PropertyName, validationError.ErrorMessage) + Environment.NewLine;
                }
                throw new Exception(
                    ErrorHelper.PrintError("Error002", message));
            }
        }

        /// <summary>
        /// Dbs the entity validation exception get error string.
        /// </summary>
        /// <param name="e">The e.</param>
        public static string DbEntityValidationExceptionGetErrorString(DbEntityValidationException e)
        { 
            // Retrieve the error messages as a list of strings.
            string message = "";

            foreach (var entityValidationResults in e.EntityValidationErrors)
            {
                // Each entity adds its own line and its errors to the message.
                message += String.Format(LanguageResource.Error002, entityValidationResults.Entry.Entity.GetType().Name, entityValidationResults.Entry.State) + Environment.NewLine;
                foreach (var validationError in entityValidationResults.ValidationErrors)
                {
                    message += String.Format(LanguageResource.Error003, validationError.PropertyName, validationError.ErrorMessage) + Environment.NewLine;
                }
            }

            return ErrorHelper.PrintError("Error002", message);
        }
    }
}
