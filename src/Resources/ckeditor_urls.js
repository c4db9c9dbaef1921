// QuaviTix: included in the page head, before ckeditor.js loads. CKEditor asks this hook for the URL of
// each file it loads; the managedlink plugin comes from the QuaviTix assembly, every other file from
// CKEditor's own folder (a falsy answer leaves CKEditor's own URL).
window.CKEDITOR_GETURL = function (resource) {
    if (/(^|\/)plugins\/managedlink\/plugin\.js(\?.*)?$/.test(resource))
        return '<%= WebResource("QuaviTix.Resources.managedlink.js") %>';
    return null;
};
