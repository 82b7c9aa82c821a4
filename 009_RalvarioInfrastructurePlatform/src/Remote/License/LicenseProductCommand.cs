/*
 * Wraps one product code for the verification request's product list.
 */
using System;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseProductCommand
    {
        public String productCode { get; set; }
    }
}
