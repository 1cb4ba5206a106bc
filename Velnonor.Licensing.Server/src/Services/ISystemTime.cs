/*
 * Supplies the current time, plain and in UTC, through an interface.
 */
using System;

namespace Velnonor.Licensing.Server.Services;

///<exclude/>
public interface ISystemTime
{
    DateTime GetCurrentTime();
    DateTime GetCurrentTimeInUtc();
}
