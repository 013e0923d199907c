/*
 * Lists the POS payment providers as fixed numeric codes from 1 to 8, each with a Display name
 * attribute that supplies the Persian label shown to users in place of the member name.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace cydaNor.Enum
{
   /// <summary>
   /// No member has the value 0, so default(ComponeyPos) or an unset column matches no provider.
   /// </summary>
   public enum ComponeyPos
    {
        [Display(Name = "سامان کیش")]
        Saman = 1,

        [Display(Name = "تجارت الکترونیک پارسیان")]
        Parsian = 2,

        [Display(Name = "ملی")]
        Meli = 3,

        [Display(Name = "ایران کیش")]
        IranKish=4,

        [Display(Name = "آسان پرداخت")]
        AsanPardakht = 5,

        [Display(Name = "ملت")]

        Mellat = 6,

        [Display(Name = "به پرداخت")]

        BehPardakht = 7,

        [Display(Name = "سپهر الکترونیک")]

        sepehrpay=8,

    }
}
