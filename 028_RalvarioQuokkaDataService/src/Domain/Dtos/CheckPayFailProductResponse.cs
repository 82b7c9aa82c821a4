/*
 * Pairs a Count with a list of CheckPayFailProductEntity items; nothing here sets Count from the
 * list's length.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Service.Domain.Dtos
{
    public class CheckPayFailProductResponse
    {
        public int Count { get; set; }

        public List<CheckPayFailProductEntity> Entities { get; set; }


    }
}
