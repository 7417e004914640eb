/*
 * Plain data classes that nest three levels deep. A date holds party details, and each party holds
 * brand details that carry a total duration and a rate as decimals.
 */
using ImsPosLibrary.Helpers;
using System;
using System.Collections.Generic;

namespace POS.Controls
{
    class STRPopModel
    {
        public DateTime TDate { get; set; }
        public IEnumerable<STRPartyDetail> PartyDetails { get; set; }
    }
    class STRPartyDetail
    {
        public string PartyCode { get; set; }
        public string PartyName { get; set; }
        public IEnumerable<STRBrandDetail> BrandDetails { get; set; }
    }
    class STRBrandDetail
    {
        public string BrandCode { get; set; }
        public string BrandName { get; set; }
        public decimal TotalDuration { get; set; }
        public decimal Rate { get; set; }
    }
}
