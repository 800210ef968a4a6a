/*
 * Plain data holder for one client profile: a 16-bit type code, small byte-coded attributes,
 * free-text strings, a location byte array and a trailing 16-bit value. With no constructor, every
 * string and location stay null until assigned.
 */
using System;

namespace Biomedical
{
    /// <summary>
    /// Same fields as CaltaVioSetSensorInfo, without the wire logic.
    /// </summary>
    public class BBClientBasicInfo
    {
        public UInt16 STY;
        public byte sex;
        public byte age;
        public byte AS;
        public byte CON;
        public byte blood;
        public byte PRO;
        public byte EDU;
        public string NN;
        public string name;
        public string feeling;
        public string BIR;
        public string JOB;
        public string SCH;
        public string phone;
        public string TEL;
        public string email;
        public byte[] location;
        public string ADD;
        public UInt16 HP;

    }
}
