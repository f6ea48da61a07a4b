/*
 * A COM enum of the error codes that _clsError.Code returns, all with fixed negative values.
 */
using System;
using System.Runtime.InteropServices;

namespace TalvaTec;

[Guid("B90C6817-B5B1-4B5F-B37C-1BA5C2009574")]
public enum MibelixErrCodes
{
    /// <summary>
    /// Even the no-error value is negative, so test for success by comparing with
    /// mibelixErrNoError, not with zero.
    /// </summary>
    mibelixErrNoError = -2147220504,
    mibelixErrNotLoggedIn = -2147220503,
    mibelixErrUserAbort = -2147220502,
    mibelixErrAlreadyLoggedIn = -2147220501,
    mibelixErrUserNotFound = -2147220500,
    mibelixErrInvalidPassword = -2147220499,
    mibelixErrOpenDatabase = -2147220494,
    mibelixErrNoRights = -2147220408,
    mibelixErrFunctionInvalid = -2147220407,
    mibelixErrKeyInvalid = -2147220406,
    mibelixErrVersionInvalid = -2147220405,
    mibelixErrUnspecified = -2147219505
}
