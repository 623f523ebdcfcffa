using System;
using System.ComponentModel.DataAnnotations;

namespace Calnevel.EntityLayer.Models
{
    public class StockCount
    {
        [Key]
        public int StockCountId { get; set; } // Clave primaria

        // Clave foránea para el producto
        public int ProductId { get; set; }
        public virtual Product Product { get; set; } // Propiedad de navegación

        /// <summary>
        /// Physical count entered by hand, not derived from stock movements.
        /// </summary>
        public int CountedQuantity { get; set; } // Cantidad física contada

        public DateTime CountDate { get; set; } // Fecha del conteo

        public string Description { get; set; } // Comentarios adicionales

        // Clave foránea para el usuario que realizó el conteo (Admin)
        public int AdminID { get; set; }

        public virtual Admin Admin { get; set; }
    }
}
