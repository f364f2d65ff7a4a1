/*
 * Converts between JError values and integer codes by plain casts both ways; any int casts, even
 * one without a named member.
 */
using System;
using UnityEngine;

namespace JEvtSys
{
    public class JErrorHelper
    {
        public static int Convert(JError error)
        {
            return (Int32)error;
        }

        public static JError Convert(int errorCode)
        {
            return (JError)errorCode;
        }
    }

}
