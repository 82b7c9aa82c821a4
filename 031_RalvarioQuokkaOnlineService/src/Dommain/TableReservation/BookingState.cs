namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    /// <summary>
    /// State sent with a reservation status update (TableOrderStatusReq.state). The other codes
    /// the callers send as plain numbers follow it: 4 arrived, 5 checked out, 6 rejected by the
    /// branch, 7 cancelled by a branch operator.
    /// </summary>
    public enum BookingState
    {
        /// <summary>
        /// The branch accepted the booking.
        /// </summary>
        Confirmed = 3,
    }
}
