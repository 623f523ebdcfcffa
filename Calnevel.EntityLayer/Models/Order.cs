using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calnevel.EntityLayer.Models
{
    public class Order
    {
        /// <summary>
        /// Marked explicitly as the key, so the int id is database-generated and callers should
        /// leave it zero on insert.
        /// </summary>
        [Key]
        public int OrderId { get; set; } // Clave primaria

        public DateTime OrderDate { get; set; }

        public int AdminID { get; set; } // Clave foránea para Admin

        /// <summary>
        /// Stored as decimal so money totals do not pick up binary rounding errors.
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Free text with no enum, so any value other than the listed ones is accepted as is.
        /// </summary>
        public string Status { get; set; } // Ej: "Pendiente", "Completada", "Cancelada"

        // Propiedad de navegación para el Admin al que pertenece la orden
        public virtual Admin Admin { get; set; }

        // Navegación: Un Orden puede tener muchos Detalles de Orden
        public virtual ICollection<OrderDetail> OrderDetails { get; set; }
    }
}
