/*
 * Abstracts reading the current time, chosen by a DateTimeType kind.
 */
using System;

namespace fenlevio
{
	public enum DateTimeType
	{
		None, Utc, Local, Server
	}

	public interface IDateTimeService : IInjectable
	{
		DateTime Now(DateTimeType type);
	}
}
