using System.Runtime.CompilerServices;

namespace EVMENIA.Service.Control.Interfaces
{
    /// <summary>
    /// CalculatedProperty or RaisePropertyChanged를 작성함에 있어 <br/>
    /// PropertyChanged 이벤트에 CallerMemberName 을 사용하여 MemberName 을 명시 적으로 지정해 주었던 불편함을 개선함
    /// </summary>
    public interface IBindableObject : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// CallerMemberName makes the compiler pass the calling member's name when name is omitted,
        /// so a property setter can call this with no argument.
        /// </summary>
        void RaisePropertyChanged([CallerMemberName] string name = "");
        void RaisePropertyChanged(bool command, [CallerMemberName] string name = "");
    }
    /// <summary>
    /// Here command is last, so it must be named or placed after name.
    /// </summary>
    public interface ISimpleBindableObject : System.ComponentModel.INotifyPropertyChanged
    {
        void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "", bool command = false);
    }
}
