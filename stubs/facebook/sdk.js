// Stand-in for the Facebook JavaScript SDK (a sign-in service, not rebuilt): FB.init and FB.login only.
// FB.login answers "connected" with a user id kept in this browser's localStorage (made up on first use).
var FB = {
    init: function (options) { },
    login: function (callback) {
        var id = window.localStorage.getItem('fbStandInUserID');
        if (!id) {
            id = String(100000000 + Math.floor(Math.random() * 900000000));
            window.localStorage.setItem('fbStandInUserID', id);
        }
        callback({ status: 'connected', authResponse: { userID: id } });
    }
};
