/*
 * Handles the order lifecycle over a shared unit of work. CreateOrder saves the order, then adds
 * one detail per basket item and lowers stock through a StockService built on the same unit of
 * work, all inside one transaction. ApproveOrder and CancelOrder change status only from one
 * specific status each. Cancelling also returns each item's quantity to stock as an entry
 * movement. GetSalesStatistics totals sold quantities per product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using Calnevel.EntityLayer.Enums;

namespace Calnevel.BusinessLayer.Services
{
    public class OrderService : IOrderService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IStockService _stockService;

        public OrderService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            // StockService gets the same unit of work, so its commits work on the same
            // repositories as this class.
            _stockService = new StockService(unitOfWork);
        }

        public void CreateOrder(IEnumerable<BasketItem> basketItems, int adminId)
        {
            // Nothing is kept unless every item is sold: the commits below stay in this transaction.
            using (var transaction = _unitOfWork.BeginTransaction())
            {
                var order = new Order
                {
                    AdminID = adminId,
                    Status = "Satış Yapıldı",
                    OrderDate = DateTime.Now,
                    TotalAmount = basketItems.Sum(b => b.TotalPrice)
                };
                _unitOfWork.Orders.Add(order);
                // The order is saved before the loop so the details and the log read its OrderId
                // after saving.
                _unitOfWork.Commit();

                foreach (var item in basketItems)
                {
                    var product = _unitOfWork.Products.GetById(item.ProductId);
                    // Any throw in this loop leaves the using block before transaction.Commit is
                    // reached.
                    if (product == null)
                        throw new Exception("Ürün bulunamadı: " + item.ProductName);
                    // This check runs before RemoveStock's own check so the message carries the
                    // product name.
                    if (product.StockQuantity < item.Quantity)
                        throw new Exception("Yetersiz stok: " + item.ProductName);

                    var orderDetail = new OrderDetail
                    {
                        OrderId = order.OrderId,
                        ProductId = item.ProductId,
                        Quantity = item.Quantity,
                        UnitPrice = item.UnitPrice,
                        TotalPrice = item.TotalPrice
                    };
                    _unitOfWork.OrderDetails.Add(orderDetail);

                    // StockService üzerinden stok düşür!
                    _stockService.RemoveStock(item.ProductId, item.Quantity, "Sipariş üzerinden stok düşümü", adminId);
                }
                var activityLog = new ActivityLog
                {
                    ActivityDate = DateTime.Now,
                    ActivityType = "Yeni Sipariş",
                    Description = $"Sipariş No: {order.OrderId} için sipariş oluşturuldu." +
                                  $"Yeni Sipariş: {order.TotalAmount}",
                    AdminID = adminId
                };
                _unitOfWork.ActivityLogs.Add(activityLog);
                _unitOfWork.Commit();
                transaction.Commit();
            }
        }

        public IEnumerable<Order> GetAllOrders()
        {
            return _unitOfWork.Orders.GetAll();
        }

        public Order GetOrderById(int id)
        {
            return _unitOfWork.Orders.GetById(id);
        }

        public bool ApproveOrder(int id)
        {
            var order = _unitOfWork.Orders.GetById(id);
            // Only an order in status "Bekliyor" can move to "Onaylandı". A missing order or any
            // other status returns false with nothing saved.
            if (order == null || order.Status!="Bekliyor") return false;
            order.Status = "Onaylandı";
            _unitOfWork.Commit();
            return true;
        }

        public bool CancelOrder(int id)
        {
            var order = _unitOfWork.Orders.GetById(id);
            // Only orders still in "Satış Yapıldı", the status CreateOrder sets, can be cancelled.
            // Anything else returns false untouched.
            if (order == null || order.Status != "Satış Yapıldı")
            {
                return false; 
            }
            order.Status = "İptal Edildi";
            var orderDetails = _unitOfWork.OrderDetails.GetAll()
                                                  .Where(od => od.OrderId==id)
                                                  .ToList();
            foreach(var detail in orderDetails)
            {
                var product = _unitOfWork.Products.GetById(detail.ProductId);
                // Details whose product no longer exists are skipped, and no stock is returned for
                // them.
                if(product != null)
                {
                    product.StockQuantity += detail.Quantity;
                    var stockMovement = new StockMovement 
                    { 
                        ProductId = detail.ProductId, 
                        Quantity = detail.Quantity,
                        MovementType=StockMovementType.Entry,
                        MovementDate = DateTime.Now,
                        Description = $"Sipariş No:#{id} iptal edildi.",
                        AdminID=order.AdminID
                    };
                    _unitOfWork.StockMovements.Add(stockMovement);
                }
            }
                
            var activityLog = new ActivityLog
            {
                ActivityDate = DateTime.Now,
                ActivityType = "Sipariş İptal Edildi",
                Description = $"Sipariş No:{order.OrderId} için sipariş iptal edildi." +
                              $"Toplam Tutar: {order.TotalAmount}",
                AdminID = order.AdminID
            };
            _unitOfWork.ActivityLogs.Add(activityLog);
            // A single commit saves the status change, restored stock, movements and log together.
            _unitOfWork.Commit();
            return true;
        }

        /// <summary>
        /// Groups every order detail by product and sums quantities, highest first. For example,
        /// details (P1,2), (P1,3), (P2,4) give P1 = 5, then P2 = 4. The name comes from the first
        /// detail's Product navigation. The items are anonymous types, so callers holding object
        /// must use reflection or dynamic to read them.
        /// </summary>
        public IEnumerable<object> GetSalesStatistics()
        {
            return _unitOfWork.OrderDetails.GetAll()
                .GroupBy(od => od.ProductId)
                .Select(group => new
                {
                    ProductName = group.FirstOrDefault().Product.ProductName,
                    TotalSold = group.Sum(od => od.Quantity)
                })
                .OrderByDescending(stat => stat.TotalSold)
                .ToList();
        }
    }
}
