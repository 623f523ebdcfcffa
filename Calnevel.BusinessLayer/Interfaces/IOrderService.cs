/*
 * Contract for orders: creating one from basket items for an admin, listing, fetching, approving,
 * cancelling, and per-product sales statistics.
 */
using System.Collections.Generic;
using Calnevel.EntityLayer.Models;

namespace Calnevel.BusinessLayer.Interfaces
{
    public interface IOrderService
    {
        void CreateOrder(IEnumerable<BasketItem> basketItems, int adminId);
        IEnumerable<Order> GetAllOrders();
        Order GetOrderById(int id);
        bool ApproveOrder(int id);
        bool CancelOrder(int id);
        IEnumerable<object> GetSalesStatistics();
    }
}
