/*
 * Builds a multilingual transaction name from a resource id, a provider type, a count and format
 * parameters.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface ITransactionNameProvider
	{
		MultiLanguageString CreateTransactionName(string resID, Type resProvider, int count, params object[] parameters);
	}
}
