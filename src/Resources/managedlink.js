// QuaviTix's managedlink plugin for CKEditor 4. Its ManagedLink button opens a dialog that lists the wiki
// pages in the page's pageLinkKeys variable ([title, id] pairs, written by EditView) and inserts
// <a href="javascript:void(0);" pageid="ID">text</a>, which QuaviTix keeps as a managed link on Save.
CKEDITOR.plugins.add('managedlink', {
    requires: 'dialog',

    init: function (editor) {
        var pages = window.pageLinkKeys || [];

        function titleOf(pageID) {
            for (var i = 0; i < pages.length; i++)
                if (pages[i][1] == pageID)
                    return pages[i][0];
            return '';
        }

        editor.addCommand('managedlink', new CKEDITOR.dialogCommand('managedlink', {
            allowedContent: 'a[!href,pageid,target]',
            requiredContent: 'a[href,pageid]'
        }));

        editor.ui.addButton('ManagedLink', {
            label: 'Link to a wiki page',
            command: 'managedlink',
            toolbar: 'links'
        });

        CKEDITOR.dialog.add('managedlink', function () {
            return {
                title: 'Link to a wiki page',
                minWidth: 350,
                minHeight: 100,
                contents: [{
                    id: 'page',
                    elements: [{
                        type: 'select',
                        id: 'pageID',
                        label: 'Page',
                        items: pages.map(function (page) { return [page[0], page[1]]; }),
                        onChange: function () {
                            this.getDialog().setValueOf('page', 'text', titleOf(this.getValue()));
                        }
                    }, {
                        type: 'text',
                        id: 'text',
                        label: 'Link text'
                    }]
                }],
                onShow: function () {
                    var selected = editor.getSelection().getSelectedText();
                    this.setValueOf('page', 'text', selected || titleOf(this.getValueOf('page', 'pageID')));
                },
                onOk: function () {
                    var pageID = this.getValueOf('page', 'pageID');
                    if (!pageID)
                        return;

                    var link = editor.document.createElement('a');
                    link.setAttributes({ href: 'javascript:void(0);', pageid: pageID });
                    link.setText(this.getValueOf('page', 'text') || titleOf(pageID));
                    editor.insertElement(link);
                }
            };
        });
    }
});
