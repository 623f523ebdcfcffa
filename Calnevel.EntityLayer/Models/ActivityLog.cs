using System;

namespace Calnevel.EntityLayer.Models
{
    /// <summary>
    /// Records one administrator action; AdminID must reference an existing Admin row, since the
    /// key is a non-nullable int.
    /// </summary>
    public class ActivityLog
    {
        public int ActivityLogId { get; set; } // Clave primaria

        public DateTime ActivityDate { get; set; } // Fecha de la actividad

        public string ActivityType { get; set; } // Tipo de actividad (Ej: "Entrada Stock", "Venta", "Modificación")

        public string Description { get; set; } // Descripción detallada de la actividad

        // Clave foránea para el usuario que realizó la actividad (Admin)
        public int AdminID { get; set; }

        public virtual Admin Admin { get; set; }
    }
}
