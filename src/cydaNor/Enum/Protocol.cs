/*
 * Lists the ways a POS device can connect, coded 1 to 3, each with a Display label.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace cydaNor.Enum
{
   public enum Protocol
    {
        [Display (Name="شبکه (Lan)")]
        Lan = 1,

        [Display(Name = "USB")]
        USB = 2,

        [Display(Name = "پورت سریال (COM)")]
        COM = 3,

    }
}
